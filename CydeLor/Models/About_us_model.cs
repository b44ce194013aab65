/*
 * JSON shape for the about reply: a data list of entries with about_ar and about_en strings.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class About_us_model
    {
        public List<About_us_data> data { get; set; }
    }

    public class About_us_data
    {
        public string about_ar { get; set; }
        public string about_en { get; set; }
    }
}
