/*
 * Settings reply: a state string, plus appVersionNum, which HomePage compares with the running
 * version.
 */
namespace CydeLor.Models
{
    public class AppSettingsModel
    {
        public string state { get; set; }
        public int appVersionNum { get; set; }
    }
}
