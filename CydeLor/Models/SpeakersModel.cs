/*
 * Reply shapes for the speaker list; SpeakerData also derives one display string from its date and
 * time.
 */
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

    public class SpeakerData
    {
        public string name { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public string date { get; set; }
        public string time { get; set; }

        /// <summary>
        /// Built on each read: date passes through a new EventsModelData's FormatDate, then a space
        /// and time follow, so time 10:00 gives the formatted date, a space, then 10:00.
        /// </summary>
        public string dateTimeFormatted
        {
            get
            {
                return new EventsModelData().FormatDate(date) + " " + time;
            }
        }
    }
}
