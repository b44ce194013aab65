/*
 * Keeps the server's users, events, codes and uploads in memory, loaded once from the seed file.
 * Lookups scan the lists and return the first match, and e-mails and sign-up codes are compared
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace ApiServer
{
    public class User
    {
        public string id { get; set; } = "";
        public string code { get; set; } = "";
        public string name { get; set; } = "";
        public string f_name { get; set; } = "";
        public string l_name { get; set; } = "";
        public string email { get; set; } = "";
        public string mobile { get; set; } = "";
        public string image { get; set; } = "";
        public string birth_date { get; set; } = "";
        public string gender { get; set; } = "";
        public string country { get; set; } = "";
        public string city { get; set; } = "";
        public string visitor_type { get; set; } = "";
        public string school_name { get; set; } = "";
        public string education_type { get; set; } = "";
        public string american_type { get; set; } = "";
        public string grade { get; set; } = "";
        public string is_studying_abroad { get; set; } = "";
        public string studying_abroad_destination { get; set; } = "";
        public string studyField { get; set; } = "";
        public string postgraduate_looking_for { get; set; } = "";
        public string budget_EGP { get; set; } = "";
        public string budget_dollars { get; set; } = "";
        [JsonIgnore] public string hear_aboutus { get; set; } = "";
        [JsonIgnore] public string firebase_token { get; set; } = "";
        [JsonIgnore] public string lastCode { get; set; } = "";
        [JsonIgnore] public List<JsonObject> notifications { get; } = new List<JsonObject>();
        public List<string> events { get; set; } = new List<string>();
    }

    public class Mail
    {
        public string Email { get; set; }
        public string Code { get; set; }
    }

    public class Rating
    {
        public string UserId { get; set; }
        public string OrderId { get; set; }
        public int Rate { get; set; }
        public string Comment { get; set; }
    }

    /// <summary>
    /// The server's whole state: what data.json seeds, and what requests add to it.
    /// </summary>
    public class ApiStore
    {
        private readonly Random _random = new Random();

        public int AppVersionNum { get; set; }
        public JsonObject About { get; private set; }
        public List<JsonObject> Notifications { get; private set; }
        public List<JsonObject> Events { get; private set; }
        public List<User> Users { get; private set; }
        public List<Rating> Ratings { get; } = new List<Rating>();
        public List<Mail> Outbox { get; } = new List<Mail>();
        public Dictionary<string, byte[]> Uploads { get; } = new Dictionary<string, byte[]>();
        public Dictionary<string, string> SignUpCodes { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> ConfirmedEmails { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static ApiStore Load(string path)
        {
            var seed = JsonNode.Parse(File.ReadAllText(path));
            return new ApiStore
            {
                AppVersionNum = (int)seed["appVersionNum"],
                About = seed["about"].AsObject(),
                Notifications = seed["notifications"].AsArray().Select(n => n.AsObject()).ToList(),
                Events = seed["events"].AsArray().Select(e => e.AsObject()).ToList(),
                Users = seed["users"].Deserialize<List<User>>()
            };
        }

        public User FindUser(string id)
        {
            return Users.FirstOrDefault(u => u.id == id);
        }

        public User FindByEmail(string email)
        {
            return Users.FirstOrDefault(u => string.Equals(u.email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The app's login field takes the e-mail, the mobile number or the badge code.
        /// </summary>
        public User FindByLogin(string key)
        {
            // An empty key never matches a mobile number or a badge code, so users with a blank
            // mobile number are not found by empty input.
            return FindByEmail(key) ?? Users.FirstOrDefault(u => key != "" && (u.mobile == key || u.code == key));
        }

        public JsonObject FindEvent(string id)
        {
            return Events.FirstOrDefault(e => (string)e["id"] == id);
        }

        public string NewCode()
        {
            // Pads with zeros to six digits, for example 4217 becomes "004217".
            return _random.Next(0, 1000000).ToString("D6");
        }

        public string NewBadgeCode()
        {
            string code;
            do
            {
                // Gives "CL" and six digits, drawn again until no user has that code.
                code = "CL" + _random.Next(100000, 1000000);
            }
            while (Users.Any(u => u.code == code));
            return code;
        }

        public string SendMail(string email)
        {
            string code = NewCode();
            Outbox.Add(new Mail { Email = email, Code = code });
            Console.WriteLine($"mail to {email}: code {code}");
            return code;
        }
    }
}
