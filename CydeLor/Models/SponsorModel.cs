/*
 * Sponsors response wrapper whose entries map their package type to a badge image name.
 */
using System;
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class SponsorModel
    {
        public string state { get; set; }
        public List<SponsorData> data { get; set; }
        public List<string> error { get; set; }
    }

    public class SponsorData
    {
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string image { get; set; }
        public string sponsorPackageImage
        {
            get
            {
                // Type is lower-cased with the current culture and trimmed, so " Gold " gives
                // "gold.png". An unknown type gives "", and a null type throws.
                switch (type.ToLower().Trim())
                {
                    case "gold":
                        return "gold.png";
                    case "platinum":
                        return "platinum.png";
                    case "silver":
                        return "silver.png";
                    default:
                        return "";
                }
            }
        }
    }
}
