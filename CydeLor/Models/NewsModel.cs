/*
 * News response wrapper whose items hold a title, body, image and link as plain strings.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class NewsModel
    {
        public string state { get; set; }
        public List<NewsDataModel> data { get; set; }
        public List<string> error { get; set; }
    }

    public class NewsDataModel
    {
        public string title { get; set; }
        public string body { get; set; }
        public string image { get; set; }
        public string link { get; set; }
    }
}
