using System.Collections.Generic;

namespace CydeLor.Models
{
    /// <summary>
    /// Speaker list response envelope: state, records in data, error messages.
    /// </summary>
    public class SpeakersModel
    {
        public string state { get; set; }
        public List<SpeakerData> data { get; set; }
        public List<string> error { get; set; }
    }
}
