using System.Collections.Generic;

namespace CydeLor.Models
{
    /// <summary>
    /// Login response envelope; data carries the user records, error the messages.
    /// </summary>
    public class LoginModel
    {
        public string state { get; set; }
        public List<UserDataModel> data { get; set; }
        public List<string> error { get; set; }
    }
}
