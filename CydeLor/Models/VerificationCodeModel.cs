/*
 * Internal wrapper for a verification response holding state, errors and code entries.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    class VerificationCodeModel
    {
        public string state { get; set; }
        public List<VerificationCode> data { get; set; }
        public List<string> error { get; set; }

    }
    public class VerificationCode
    {
        public string code { get; set; }
    }
}
