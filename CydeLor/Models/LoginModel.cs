/*
 * Plain data shapes for a login reply: LoginModel wraps a list of UserDataModel records, and
 * neither type holds any logic, so every value stays as the text received.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    /// <summary>
    /// Login response envelope; data carries the user records, error the messages.
    /// </summary>
    public class LoginModel
    {
        public string state { get; set; }
        /// <summary>
        /// A list rather than a single record, and null until set, so code reading the user must
        /// check for null or empty before indexing.
        /// </summary>
        public List<UserDataModel> data { get; set; }
        public List<string> error { get; set; }
    }

    public class UserDataModel
    {
        public string id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string f_name { get; set; }
        public string l_name { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string image { get; set; }
        /// <summary>
        /// This date, the is_studying_abroad flag and both budget fields are strings, so any
        /// parsing falls to whoever reads them.
        /// </summary>
        public string birth_date { get; set; }
        public string gender { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string visitor_type { get; set; }
        public string school_name { get; set; }
        public string education_type { get; set; }
        public string american_type { get; set; }
        public string grade { get; set; }
        public string is_studying_abroad { get; set; }
        public string studying_abroad_destination { get; set; }
        public string studyField { get; set; }
        public string postgraduate_looking_for { get; set; }
        public string budget_EGP { get; set; }
        public string budget_dollars { get; set; }
    }
}
