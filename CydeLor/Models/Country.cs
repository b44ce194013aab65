/*
 * Reply shape listing countries, each holding its name and a list of city names.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class Country
    {
        public List<CountryData> data { get; set; }
    }

    public class CountryData
    {
        public string country { get; set; }
        public List<string> cities { get; set; }
    }
}
