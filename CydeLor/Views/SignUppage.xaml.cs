/*
 * Runs the sign-up form. It fills the pickers from fixed in-code lists and a bundled country JSON,
 * then shows or hides form sections as the user type, studying-abroad switch and education type
 * change. On submit it validates the form and asks the server whether the email needs an OTP code.
 * If it does, it prompts for and verifies the code, then registers, stores the returned profile in
 * Preferences and replaces the main page. The shared state is errorStr, which validation fills and
 * each caller clears, and countryResponse, which the country, city and destination pickers all
 * index into by position.
 */
using CydeLor.Helpers;
using CydeLor.Internet;
using CydeLor.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUppage : ContentPage
    {
        /// <summary>
        /// One client instance serves the email check, OTP verification, registration and country
        /// download requests.
        /// </summary>
        protected RestClient _restClient = new RestClient();
        /// <summary>
        /// Collects validation messages, one line per failed field. Callers treat any non-empty
        /// value as failure and must reset it to "" after showing it, or the next validation run
        /// appends to the old text.
        /// </summary>
        private string errorStr = "";
        /// <summary>
        /// The position of each entry matches the items of pickerCountry and
        /// pickerDesiredDestination, so a SelectedIndex from either picker indexes straight into
        /// data. The constructor replaces this empty instance with the file contents.
        /// </summary>
        Country countryResponse = new Country();
        /// <summary>
        /// Picker values are mapped back by index into these lists when the request is built, so
        /// each list must stay the same instance and order as its picker's ItemsSource.
        /// </summary>
        List<string> genderList = new List<string>()
        {
            "Male" ,
            "Female",
        };
        /// <summary>
        /// PickerUserType_SelectedIndexChanged branches on positions 0, 1 and 2, so reordering this
        /// list changes which sections each type sees. For example, "UnderGraduate" at index 1
        /// shows school name, education type and grade.
        /// </summary>
        List<string> userTypeList = new List<string>()
        {
            "Parent" ,
            "UnderGraduate",
            "PostGraduate",
        };
        List<string> gradeList = new List<string>()
        {
            "Grade 10" ,
            "Grade 11",
            "Grade 12",
        };
        /// <summary>
        /// The chosen string is sent unchanged as study_field. Undergraduate and postgraduate users
        /// see this picker.
        /// </summary>
        List<string> studyFieldList = new List<string>()
        {
            "Medicine" ,
            "Engineering",
            "Pharmacy",
            "Business Administration", "Economics",
            "Law", "Agriculture",
            "Computer Science",
            "Dentistry",
            "Architecture",
            "Tourism and Hotel Management",
            "Mass Communication and Media Studies",
            "Education", "Science", "Arts and Humanities",
            "Social Sciences", "Nursing",
            "Environmental Science", "Nutrition and Dietetics",
            "Fine Arts", "Sustainable Design Engineering",
            "Entrepreneurship",  "Graphic Design", "Business and Human Resources Management",
            "Digital Media", "Business and Marketing",
            "Psychology", "Computing",
            "Interior Architecture and Design",
            "Accounting and Finance",
            "Ethical Hacking and Cyber Security",
            "Economics and Politics",
            "Data Science and Business Analytics",
            "Banking and Finance",
            "Motorsports Engineering",
            "Mechanical Engineering",
            "Mechatronics and Intelligent Machines",
            "Computer Aided Engineering",
            "Robotics Engineering",
            "Energy Engineering","Physical Therapy",
            "Electronic Engineering" ,
            "Aerospace Engineering and Pilot Studies",
            "Political Science" ,
            "Pharmaceutical Engineering and Technology",
            "Creative Arts",
            "Physiotherapy",
            "International Legal Studies",
            "Desert Agriculture",
            "Basic Sciences",
            "Veterinary Medicine",
            "Applied Languages",
            "Medicine and Surgery",
            "Health Science Technology",
            "Food and Food Industries",
            "Media Production",
            "International Legal Transactions",
            "Social & Human Sciences",
            "Textile Science & Engineering",
            "English Department",
            "Computing and Information Sciences",
            "Business Informatics" ,
            "Computers and Artificial Intelligence",
            "Design" ,
            "Biotechnology", "Informatics and Computer Science",
        };

        List<string> hearAboutUsList = new List<string>()
        {
            "Website",
            "Friend",
            "Google",
            "Facebook",
            "Instagram",
            "Linkedin",
            "Tiktok",
            "WhatsApp",
            "Email",
            "School",
            "SMS",
            "Radio" ,
            "Outdoor",
        };
        /// <summary>
        /// Sent as looking_for. Its frame is shown only for the user type at index 2.
        /// </summary>
        List<string> lookingForList = new List<string>()
        {
            "Diploma",
            "Master's degree",
            "Doctorate degree",
            "MBA",
            "Training",
            "Scholarship"
        };
        /// <summary>
        /// Index 0 is the only choice that reveals the exam picker, so "American diploma" must stay
        /// first.
        /// </summary>
        List<string> educationTypeList = new List<string>()
        {
            "American diploma",
            "IGCSE diploma",
            "Canadian diploma",
            "International baccalaureate diploma",
            "French baccalaureate diploma",
            "German abitur",
            "BTEC",
            "Thanaweya amma",
            "WAEC",
            "Other",
        };
        /// <summary>
        /// The selected exam is sent as english_exam_type. It can only be picked while education
        /// type index 0 is selected.
        /// </summary>
        List<string> americanTypeList = new List<string>()
        {
            "EST",
            "ACT",
            "Digital SAT",
          
        };
        /// <summary>
        /// The USD ranges apply while studying abroad is switched on, and the EGP ranges below
        /// apply while it is off.
        /// </summary>
        List<string> budget_dollars = new List<string>()
        {
            "<2000 USD" ,
            "2000 USD - 10000 USD",
            "10000 USD - 20000 USD",
            ">20000 USD"
        };
        List<string> budget_EGP = new List<string>()
        {
            "<100000 EGP",
            "100000 EGP - 200000 EGP",
            "200000 EGP - 300000 EGP",
            ">300000 EGP"
        };
        public SignUppage(string signup_type)
        {
            InitializeComponent();
            // The layout direction follows the app-wide App.RTL flag, which is read once when the
            // page is built.
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            // A tap gesture is added because the terms label has no click event of its own.
            var terms = new TapGestureRecognizer();
            terms.Tapped += Terms_tap_Tapped;
            lbTerms.GestureRecognizers.Add(terms);
            btnSignup.Clicked += BtnSignup_Clicked;

            // Handlers are attached before the ItemsSource assignments, so nothing is selected yet
            // when they first take effect.
            pickerCountry.SelectedIndexChanged += PickerCountry_SelectedIndexChanged;
            pickerUserType.SelectedIndexChanged += PickerUserType_SelectedIndexChanged;
            studyingAbroadSwitch.Toggled += StudyingAbroadSwitch_Toggled;
            pickerEducationType.SelectedIndexChanged += PickerEducationType_SelectedIndexChanged;


            pickerGender.ItemsSource = genderList;
            pickerUserType.ItemsSource = userTypeList;
            pickerEducationType.ItemsSource = educationTypeList;
            pickerYourGrade.ItemsSource = gradeList;
            pickerStudyFiled.ItemsSource = studyFieldList;
            pickerHearAboutus.ItemsSource = hearAboutUsList;
            pickerLookingFor.ItemsSource = lookingForList;
            pickerAmericanType.ItemsSource = americanTypeList;
            pickerRangeEGP.ItemsSource = budget_EGP;
            pickerRangeUSD.ItemsSource = budget_dollars;
            // The country list comes from the bundled Country.json through JsonHelper. The country
            // and destination pickers share the same data list, so their indexes agree.
            countryResponse = JsonHelper.ReadJsonFromFile<Country>("Country.json");
            pickerCountry.ItemsSource = countryResponse.data;
            pickerDesiredDestination.ItemsSource = countryResponse.data;
        }

        private void PickerEducationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the exam choice on every education type change, so a hidden exam picker never
            // keeps a value that register_new would send.
            pickerAmericanType.SelectedIndex = -1;
            if (pickerEducationType.SelectedIndex == 0)
            {
                fAmericanType.IsVisible = true;

            }
            else
            {
                fAmericanType.IsVisible = false;

            }

        }

        private void StudyingAbroadSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Clears the destination and both budgets, so only the budget picker left visible can
            // carry a value into the request.
            pickerDesiredDestination.SelectedIndex = -1;
            pickerRangeUSD.SelectedIndex = -1;
            pickerRangeEGP.SelectedIndex = -1;
            // On shows destination and USD budget. Off shows only the EGP budget.
            if (studyingAbroadSwitch.IsToggled)
            {
                frameDestination.IsVisible = true;
                frameUsdRange.IsVisible = true;
                frameEgpRange.IsVisible = false;
            }
            else
            {
                frameDestination.IsVisible = false;
                frameUsdRange.IsVisible = false;
                frameEgpRange.IsVisible = true;
            }

        }

        private void PickerUserType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every field that depends on the user type is cleared first, so values chosen under a
            // previous type are not sent. The duplicate EGP reset has no further effect.
            enSchool_name.Text = "";
            pickerEducationType.SelectedIndex = -1;
            pickerYourGrade.SelectedIndex = -1;
            pickerStudyFiled.SelectedIndex = -1;
            pickerDesiredDestination.SelectedIndex = -1;
            pickerLookingFor.SelectedIndex = -1;
            pickerRangeEGP.SelectedIndex = -1;
            pickerRangeUSD.SelectedIndex = -1;
            pickerRangeEGP.SelectedIndex = -1;


            // Parent: all student sections are hidden and only the EGP budget stays visible.
            if (pickerUserType.SelectedIndex == 0)
            {
                enSchool_name.IsVisible = false;
                fEduType.IsVisible = false;
                enEducationTypeOther.IsVisible = false;
                fGrade.IsVisible = false;
                stackStudyingAbroad.IsVisible = false;
                frameDestination.IsVisible = false;
                frameStudyFiled.IsVisible = false;
                frameLookingFor.IsVisible = false;
                frameUsdRange.IsVisible = false;
                frameEgpRange.IsVisible = true;
                // If the switch was on, turning it off raises StudyingAbroadSwitch_Toggled, which
                // resets the same pickers and applies the same off-state visibility.
                studyingAbroadSwitch.IsToggled = false;
            }
            // UnderGraduate: school name, education type, grade, study field and the
            // studying-abroad switch are shown.
            if (pickerUserType.SelectedIndex == 1)
            {
                enSchool_name.IsVisible = true;
                fEduType.IsVisible = true;
                enEducationTypeOther.IsVisible = false;
                fGrade.IsVisible = true;
                stackStudyingAbroad.IsVisible = true;
                frameDestination.IsVisible = false;
                frameLookingFor.IsVisible = false;
                frameStudyFiled.IsVisible = true;
                frameEgpRange.IsVisible = true;
                frameUsdRange.IsVisible = false;
                studyingAbroadSwitch.IsToggled = false;

            }
            // PostGraduate: study field and looking-for are shown instead of school name,
            // education type and grade.
            if (pickerUserType.SelectedIndex == 2)
            {
                enSchool_name.IsVisible = false;
                fEduType.IsVisible = false;
                enEducationTypeOther.IsVisible = false;
                fGrade.IsVisible = false;
                stackStudyingAbroad.IsVisible = true;
                frameDestination.IsVisible = false;
                frameStudyFiled.IsVisible = true;
                frameLookingFor.IsVisible = true;
                frameEgpRange.IsVisible = true;
                frameUsdRange.IsVisible = false;
                studyingAbroadSwitch.IsToggled = false;

            }

        }

        private void PickerCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The city picker's items become the selected country's cities. register_new reads the
            // city name through pickerCountry's index and then pickerCity's index, so both must
            // refer to this same list.
            pickerCity.ItemsSource = countryResponse.data[pickerCountry.SelectedIndex].cities;
        }
        private async void Terms_tap_Tapped(object sender, EventArgs e)
        {
            // Launcher hands the document address to the platform, which opens it outside the app.
            await Launcher.OpenAsync(new Uri("https://exhibition.example/Terms_and_Conditions.pdf"));
        }
        private async void BtnSignup_Clicked(object sender, EventArgs e)
        {
            // Sign-up runs only when Xamarin.Essentials reports full Internet access. Any other
            // state just shows an alert.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                FramProgress.IsVisible = true;
                validation();
                // Any validation message stops the attempt before a request is sent.
                if (!errorStr.Equals(""))
                {
                    lbError.Text = errorStr;
                    errorStr = "";
                    FramProgress.IsVisible = false;
                }
                else
                {

                    // The server receives the email and a full name made of first name, a space
                    // and last name. An empty last name gives a trailing space.
                    var para = new { email = enEmail.Text, name = enFName.Text + " " + enLName.Text };
                    var response = await _restClient.PostAsync<CheckRegisterEmail>(App.API_url + "register_ckeck_email.php", para, false);
                    FramProgress.IsVisible = false;
                    // A state of "success" only means the email check passed. checkCode in the
                    // response then decides whether an OTP step comes before registration.
                    if (response.state.Equals("success"))
                    {
                        if (response.checkCode)
                        {

                            // DisplayPromptAsync returns null on Cancel. Input is limited to 6
                            // characters on a numeric keyboard.
                            string result = await DisplayPromptAsync("OTP code send to email (" + enEmail.Text + ")", "OTP 6 digit", "Send", "Cancel", "XXXXXX", 6, Keyboard.Numeric);

                            checkCode(result);

                        }
                        else
                        {
                            register_new();
                        }

                    }
                    else
                    {
                        // Shows the first server error, or clears the label when the error list is
                        // empty.
                        lbError.Text = response.error.Count > 0 ? response.error[0] : "";
                    }
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }

        }
        /// <summary>
        /// A null code means the prompt was cancelled, and the flow stops with no message. On a
        /// rejected code the method alerts, prompts again and calls itself, so it repeats until the
        /// server accepts a code or the user cancels.
        /// </summary>
        private async void checkCode(string resultCode)
        {
            if (resultCode == null)
            {
                return;
            }
            // The email field is sent as the identifier alongside the entered code.
            var verification = await _restClient.PostAsync<LoginModel>(App.API_url + "verification_code.php", new { user_mobile_email_code = enEmail.Text, code = resultCode }, false);
            if (verification.state.Equals("success"))
            {
                register_new();


            }
            else
            {
                await DisplayAlert("OTP code", "OTP Code invalid", "OK");
                resultCode = await DisplayPromptAsync("OTP code send to email (" + enEmail.Text + ")", "OTP 6 digit", "Send", "Cancel", "XXXXXX", 6, Keyboard.Numeric);
                checkCode(resultCode);
            }
        }
        /// <summary>
        /// Runs the same validation again before registering, then sends every form value, using ""
        /// for each picker left unselected.
        /// </summary>
        private async void register_new()
        {
            FramProgress.IsVisible = true;
            validation();
            if (!errorStr.Equals(""))
            {
                lbError.Text = errorStr;
                errorStr = "";
                FramProgress.IsVisible = false;
            }
            else
            {
                // The Firebase push token is fetched and stored in App.FirebaseToken before the
                // request, then sent as token.
                App.FirebaseToken = await Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.GetTokenAsync();
                string studyfield = pickerStudyFiled.SelectedIndex >= 0 ? studyFieldList[pickerStudyFiled.SelectedIndex] : "";
                string educationType = "";
                if (pickerEducationType.SelectedIndex >= 0)
                {
                    educationType=educationTypeList[pickerEducationType.SelectedIndex];
                }
                // Each picker value is looked up by SelectedIndex in its source list, and -1
                // becomes "". For example, grade index 2 sends "Grade 12".
                var para = new
                {
                    token = App.FirebaseToken,
                    f_name = enFName.Text,
                    l_name = enLName.Text,
                    email = enEmail.Text,
                    mobile = enMobile.Text,
                    country = pickerCountry.SelectedIndex >= 0 ? countryResponse.data[pickerCountry.SelectedIndex].country : "",
                    city = pickerCity.SelectedIndex >= 0 ? countryResponse.data[pickerCountry.SelectedIndex].cities[pickerCity.SelectedIndex] : "",
                    gender = pickerGender.SelectedIndex >= 0 ? genderList[pickerGender.SelectedIndex] : "",
                    birthday = pickerBirthDate.Date,
                    user_type = pickerUserType.SelectedIndex >= 0 ? userTypeList[pickerUserType.SelectedIndex].ToString() : "",
                    school_name = enSchool_name.Text,
                    education_type = educationType,
                    grade = pickerYourGrade.SelectedIndex >= 0 ? gradeList[pickerYourGrade.SelectedIndex].ToString() : "",
                    studying_abroad = studyingAbroadSwitch.IsToggled ? "1" : "0",
                    desired_destination = pickerDesiredDestination.SelectedIndex >= 0 ? countryResponse.data[pickerDesiredDestination.SelectedIndex].country : "",
                    study_field = studyfield,
                    looking_for = pickerLookingFor.SelectedIndex >= 0 ? lookingForList[pickerLookingFor.SelectedIndex].ToString() : "",
                    hear_aboutus = pickerHearAboutus.SelectedIndex >= 0 ? hearAboutUsList[pickerHearAboutus.SelectedIndex].ToString() : "",
                    english_exam_type = pickerAmericanType.SelectedIndex >= 0 ? americanTypeList[pickerAmericanType.SelectedIndex].ToString() : "",
                    budget_EGP = pickerRangeEGP.SelectedIndex >= 0 ? budget_EGP[pickerRangeEGP.SelectedIndex].ToString() : "",
                    budget_dollars = pickerRangeUSD.SelectedIndex >= 0 ? budget_dollars[pickerRangeUSD.SelectedIndex].ToString() : "",


                };

                var response = await _restClient.PostAsync<LoginModel>(App.API_url + "register_new.php", para, false);
                FramProgress.IsVisible = false;
                if (response.state.Equals("success"))
                {
                    // The first returned user record is saved under the keys id, code, email,
                    // mobile, name and image.
                    Preferences.Set("id", response.data[0].id);
                    Preferences.Set("code", response.data[0].code);
                    Preferences.Set("email", response.data[0].email);
                    Preferences.Set("mobile", response.data[0].mobile);
                    Preferences.Set("name", response.data[0].name);
                    Preferences.Set("image", response.data[0].image);
                    // Replacing MainPage with a NavigationPage rooted at EventsPage removes the
                    // sign-up page from the navigation stack.
                    App.Current.MainPage = new NavigationPage(new EventsPage());
                }
                else
                {
                    // Falls back to a generic message when the server returns no error text.
                    lbError.Text = response.error.Count > 0 ? response.error[0] : "Register error";
                }
            }

        }
        /// <summary>
        /// Checks only first name, email format, user type and the terms checkbox. Each failure
        /// appends its resource text with "*" and a line break. For example, an empty first name
        /// plus unchecked terms gives two lines.
        /// </summary>
        private void validation()
        {
            if (string.IsNullOrWhiteSpace(enFName.Text))
            {
                errorStr += AppResources.f_name + "* \r\n";
            }

            if (string.IsNullOrWhiteSpace(enEmail.Text) || !IsValidEmail(enEmail.Text))
            {
                errorStr += AppResources.email + "*\r\n";
            }

            if (pickerUserType.SelectedIndex < 0)
            {
                errorStr += AppResources.user_type + "*\r\n ";
            }
            if (!cbTerma.IsChecked)
            {
                errorStr += AppResources.accept_terms + "*\r\n ";
            }
        }

        /// <summary>
        /// Works in two stages. The part after the first "@" is converted to its ASCII IDN form,
        /// then the result is matched against a simple shape pattern. A timeout or an invalid
        /// domain in either stage returns false instead of throwing.
        /// </summary>
        public static bool IsValidEmail(string email)
        {

            if (string.IsNullOrWhiteSpace(email))
                return false;
            // The group (.+)$ takes everything after the first "@", and DomainMapper rebuilds the
            // address as that "@" plus the converted domain. A non-ASCII domain becomes its "xn--"
            // form.
            try
            {
                // Normalize the domain
                email = Regex.Replace(email, @"(@)(.+)$", DomainMapper, RegexOptions.None, TimeSpan.FromMilliseconds(200));

                // Examines the domain part of the email and normalizes it.
                string DomainMapper(Match match)
                {
                    // Use IdnMapping class to convert Unicode domain names.
                    IdnMapping idn = new IdnMapping();

                    // Pull out and process domain name (throws ArgumentException on invalid)
                    string domainName = idn.GetAscii(match.Groups[2].Value);

                    return match.Groups[1].Value + domainName;
                }
            }
            catch (RegexMatchTimeoutException e)
            {
                // The replacement gets 200 ms; a timeout is treated as an invalid address.
                return false;
            }
            catch (ArgumentException e)
            {
                // IdnMapping.GetAscii throws ArgumentException for a domain it cannot convert,
                // which also rejects the address.
                return false;
            }

            try
            {
                return Regex.IsMatch(email,
                    @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }



        }
        /// <summary>
        /// Downloads the country list from the server and replaces countryResponse and the country
        /// picker's items. Any exception hides the progress frame and shows a connection alert.
        /// </summary>
        private async void getCountry()
        {
            try
            {
                FramProgress.IsVisible = true;
                countryResponse = await _restClient.GetAsync<Country>(App.API_url + "country.php", false);
                pickerCountry.ItemsSource = countryResponse.data;
                FramProgress.IsVisible = false;
            }
            catch (Exception e)
            {
                FramProgress.IsVisible = false;
                await Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error ", "Ok");
            }
        }

    }
}
