/*
 * Plain holder for an image URI, a display name and a Twitter handle. The constructor sets all
 * three, and they can still be changed afterwards.
 */
namespace CydeLor.Models
{
    public class Item
    {
        public string ImageUri { get; set; }
        public string DisplayName { get; set; }
        public string Twitter { get; set; }

        public Item(string imageUri, string displayName, string twitter)
        {
            ImageUri = imageUri;
            DisplayName = displayName;
            Twitter = twitter;
        }
    }
}
