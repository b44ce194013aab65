/*
 * Data shapes for an events response: a wrapper with a state string, error messages and a list of
 * events. Each event keeps its fields as raw strings and exposes a combined, formatted date range
 * for display.
 */
using System;
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class EventsModel
    {
        public string state { get; set; }
        public List<EventsModelData> data { get; set; }
        public List<string> error { get; set; }
    }

    public class EventsModelData
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string start_date { get; set; }
        public string start_time { get; set; }
        public string end_date { get; set; }
        public string end_time { get; set; }
        public string location_address { get; set; }
        public string map { get; set; }
        /// <summary>
        /// Stays false whenever the incoming data does not set it.
        /// </summary>
        public bool isRegistered { get; set; } = false;
        public string contact_no { get; set; }
        public string support_email { get; set; }

        public string logo { get; set; }
        public string banner { get; set; }


        /// <summary>
        /// Joins the two formatted dates with " - ", giving a pattern like "dd MMM, yyyy - dd MMM,
        /// yyyy".
        /// </summary>
        public string eventDate
        {
            get
            {
                return FormatDate(start_date) + " - " + FormatDate(end_date);
            }
        }

        public string FormatDate(string dateInput)
        {
            // Parsing and the month name both follow the current culture. Text that cannot be
            // parsed is returned unchanged, and null stays null, which the concatenation above
            // renders as empty.
            if (DateTime.TryParse(dateInput, out DateTime dateTime))
            {
                return dateTime.ToString("dd MMM, yyyy");
            }
            return dateInput;
        }

    }
}
