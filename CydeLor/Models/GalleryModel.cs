/*
 * Gallery response wrapper holding a state, error messages and a list of items, each with an id
 * and an image string.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class GalleryModel
    {
        public string state { get; set; }
        public List<GalleryData> data { get; set; }
        public List<string> error { get; set; }
    }

    public class GalleryData
    {
        public string id { get; set; }
        public string image { get; set; }
    }
}
