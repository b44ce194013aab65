/*
 * Reply shape with a state, a checkCode flag, a data string and a list of error strings.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class CheckRegisterEmail
    {
        public string state { get; set; }
        public bool checkCode { get; set; }
        public string data { get; set; }
        public List<string> error { get; set; }
    }
}
