/*
 * Drives the sign-up form from the login screen. It checks the validation messages, the fields
 * that each user type reveals, the cities a country brings and the user record the server stores
 * once the mailed code is entered. Each test instance has a fresh random email, so a successful
 * sign-up never collides with an account made earlier. OpenSignUp sets English and marks the first
 * run as done before starting, then taps the sign-up link.
 */
using System;
using System.Linq;
using CydeLor.Internet;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xunit;

namespace CydeLor.Tests
{
    public class SignUpTests : AppTest
    {
        /// <summary>
        /// Eight hex characters of a new Guid make the address unique, and xUnit creates a new
        /// instance for each test.
        /// </summary>
        private readonly string _email = "visitor" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        private string OpenSignUp()
        {
            Preferences.Set("lan", "en");
            Preferences.Set("FirstTime", false);
            Device.Start();
            return Do("tap lbSignUp");
        }

        [Fact]
        public void Sign_up_checks_the_email_then_registers_the_visitor_after_the_code()
        {
            // The email check is called directly first, and its answer must not contain the code
            // it mailed to that address.
            var check = new RestClient().PostAsync<JObject>(ApiUrl + "register_ckeck_email.php", new { email = _email }, false).Result;
            Assert.DoesNotContain(LastMailTo(_email), check.ToString());
            OpenSignUp();
            // Each pick is an index into that picker's list. The values they map to are the ones
            // asserted below, for example gender 0 as Male, country 0 as Egypt and city 2 as
            // Alexandria.
            Do("type enFName Omar", "type enLName Hassan", "type enEmail " + _email, "type enMobile 01011112222",
                "date pickerBirthDate 2007-05-01", "pick pickerGender 0", "pick pickerCountry 0", "pick pickerCity 2",
                "pick pickerUserType 1", "type enSchool_name Nile School", "pick pickerEducationType 0", "pick pickerAmericanType 2",
                "pick pickerYourGrade 2", "toggle studyingAbroadSwitch", "pick pickerDesiredDestination 10", "pick pickerStudyFiled 1",
                "pick pickerHearAboutus 2", "pick pickerRangeUSD 1", "toggle cbTerma");

            string screen = Do("tap btnSignup");
            Assert.Contains("** prompt: OTP code send to email (" + _email + ")", screen);
            screen = Do(LastMailTo(_email));

            Assert.StartsWith("== EventsPage", screen);
            var user = Server.FindByEmail(_email);
            Assert.Equal(user.id, Preferences.Get("id", ""));
            Assert.Equal(user.code, Preferences.Get("code", ""));
            // Toggling the switch on is stored as is_studying_abroad "1". Budget and destination
            // follow the abroad choice.
            Assert.Equal(
                new[] { "Omar Hassan", "01011112222", "2007-05-01", "Male", "Egypt", "Alexandria", "UnderGraduate", "Nile School", "American diploma", "Digital SAT", "Grade 12", "1", "Germany", "Engineering", "Google", "2000 USD - 10000 USD" },
                new[] { user.name, user.mobile, user.birth_date, user.gender, user.country, user.city, user.visitor_type, user.school_name, user.education_type, user.american_type, user.grade, user.is_studying_abroad, user.studying_abroad_destination, user.studyField, user.hear_aboutus, user.budget_dollars });
        }

        [Fact]
        public void An_empty_form_lists_first_name_email_user_type_and_terms()
        {
            OpenSignUp();
            int mails = Server.Outbox.Count;

            // Only an invalid email is typed, so first name, email, user type and terms are all
            // reported in that order, separated by CRLF.
            string screen = Do("type enEmail not-an-email", "tap btnSignup");

            Assert.Contains("label lbError: First name* \r\nEmail*\r\nUser type*\r\n I accept the terms and conditions*", screen);
            Assert.Equal(mails, Server.Outbox.Count);
        }

        [Fact]
        public void A_registered_email_is_refused_and_a_wrong_code_asked_again()
        {
            OpenSignUp();
            Do("type enFName Sara", "type enEmail sara@example.com", "pick pickerUserType 0", "toggle cbTerma");
            // A known email is refused before any code is mailed. Changing to the fresh email then
            // goes on to the code prompt.
            Assert.Contains("label lbError: This e-mail is already registered", Do("tap btnSignup"));

            Do("type enEmail " + _email, "tap btnSignup");
            string screen = Do(LastMailTo(_email) == "000000" ? "111111" : "000000");
            // After the wrong code, one empty reply brings the prompt back and a second one closes
            // it with nothing left open. The user is never created.
            Assert.Contains("** alert: OTP code: OTP Code invalid", screen);
            Assert.Contains("** prompt", Do(""));
            Assert.DoesNotContain("** ", Do(""));
            Assert.Null(Server.FindByEmail(_email));
        }

        [Fact]
        public void The_user_type_decides_which_fields_the_form_asks_for()
        {
            OpenSignUp();

            // Each step changes one choice and keeps the earlier ones, so each screen shows the
            // form after all the choices made so far.
            string parent = Do("pick pickerUserType 0");
            string under = Do("pick pickerUserType 1");
            string american = Do("pick pickerEducationType 0");
            string abroad = Do("toggle studyingAbroadSwitch");
            string post = Do("pick pickerUserType 2");

            string[] fields = { "enSchool_name", "pickerEducationType", "pickerAmericanType", "pickerYourGrade", "studyingAbroadSwitch", "pickerDesiredDestination", "pickerStudyFiled", "pickerLookingFor", "pickerRangeEGP", "pickerRangeUSD" };
            // A field counts as shown if the screen has its name followed by a colon, as entry
            // lines have, or by an opening parenthesis, as picker lines have.
            Func<string, string> shown = screen => string.Join(",", fields.Where(f => screen.Contains(" " + f + ":") || screen.Contains(" " + f + " (")));
            Assert.Equal("pickerRangeEGP", shown(parent));
            Assert.Equal("enSchool_name,pickerEducationType,pickerYourGrade,studyingAbroadSwitch,pickerStudyFiled,pickerRangeEGP", shown(under));
            Assert.Equal("enSchool_name,pickerEducationType,pickerAmericanType,pickerYourGrade,studyingAbroadSwitch,pickerStudyFiled,pickerRangeEGP", shown(american));
            // Turning on studying abroad adds the destination picker and swaps the EGP range for
            // the USD one.
            Assert.Equal("enSchool_name,pickerEducationType,pickerAmericanType,pickerYourGrade,studyingAbroadSwitch,pickerDesiredDestination,pickerStudyFiled,pickerRangeUSD", shown(abroad));
            // User type 2 hides the school and education fields even though they were filled in
            // the steps before.
            Assert.Equal("studyingAbroadSwitch,pickerStudyFiled,pickerLookingFor,pickerRangeEGP", shown(post));
        }

        [Fact]
        public void The_country_brings_its_cities_and_the_terms_link_opens()
        {
            OpenSignUp();

            // Country index 2 fills the city picker with that country's cities. The terms link
            // opens outside the app, so it is checked in the console text.
            string screen = Do("pick pickerCountry 2");
            Do("tap lbTerms");

            Assert.Contains("picker pickerCity (Select city): Abu Dhabi | Dubai | Sharjah | Ajman | Al Ain", screen);
            Assert.Contains("browser: https://exhibition.example/Terms_and_Conditions.pdf", ConsoleText.ToString());
        }
    }
}
