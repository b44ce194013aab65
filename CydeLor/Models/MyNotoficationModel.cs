/*
 * Notifications response wrapper in which each entry holds its title, body and date as unparsed
 * strings.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class MyNotoficationModel
    {
        public string state { get; set; }
        public List<MyNotoficationDataModel> data { get; set; }
        public List<string> error { get; set; }
    }

    public class MyNotoficationDataModel
    {
        public string title { get; set; }
        public string body { get; set; }
        public string date { get; set; }
    }
}
