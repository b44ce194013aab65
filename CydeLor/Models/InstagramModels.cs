/*
 * Classes that Newtonsoft.Json fills from an Instagram user response. InstagramUser holds the
 * profile data and a meta code. JsonProperty attributes map snake_case keys such as followed_by
 * onto PascalCase properties, and the other properties rely on Newtonsoft's case-insensitive name
 * matching.
 */
using Newtonsoft.Json;

namespace CydeLor.Models
{
    public class Picture
    {
        public Data Data { get; set; }
    }

    public class InstagramCounts
    {
        public int Media { get; set; }
        public int Follows { get; set; }
        [JsonProperty("followed_by")]
        public int FollowedBy { get; set; }
    }

    public class InstagramData
    {
        public string Id { get; set; }
        public string Username { get; set; }
        [JsonProperty("profile_picture")]
        public string ProfilePicture { get; set; }
        [JsonProperty("full_name")]
        public string FullName { get; set; }
        public string Bio { get; set; }
        public string Website { get; set; }
        [JsonProperty("is_business")]
        public bool IsBusiness { get; set; }
        public InstagramCounts Counts { get; set; }
    }

    public class InstagramMeta
    {
        public int Code { get; set; }
    }

    public class InstagramUser
    {
        public InstagramData Data { get; set; }
        public InstagramMeta Meta { get; set; }
    }

    /// <summary>
    /// Data has no properties, so deserializing into it keeps nothing from the JSON below Picture.
    /// </summary>
    public class Data
    {
    }
}
