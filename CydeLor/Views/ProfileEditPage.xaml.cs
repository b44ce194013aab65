/*
 * Builds and drives the profile edit form. The constructor fills fixed string lists, binds them
 * and the country data from Country.json to the pickers, wires the handlers and starts getProfile.
 * getProfile fetches the saved profile and selects each picker by a case-insensitive text match.
 * The user type, education type, country and study-abroad handlers clear dependent choices and
 * show or hide frames, so only fields fitting the chosen case appear. The same lists later
 * translate selected indexes back into text when saving; other handlers delete the account or load
 * a photo into imgUploadStr.
 */
using System.Collections.Generic;
using CydeLor.Internet;
using CydeLor.Models;
using CydeLor.Themes;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileEditPage : ContentPage
    {
        protected RestClient _restClient;
        string errorStr;
        /// <summary>
        /// Holds the chosen photo as base64. It stays empty until a photo is picked, and the save
        /// posts it either way.
        /// </summary>
        public string imgUploadStr;
        /// <summary>
        /// Stays null until getProfile succeeds; the country handler checks for null before using
        /// it to preselect a city.
        /// </summary>
        private UserDataModel userDataModel;
        /// <summary>
        /// Loaded once in the constructor. Its data list backs both country pickers, so an index
        /// from either picker is an index into data.
        /// </summary>
        private Country countryResponse;
        /// <summary>
        /// Each list is both a picker's ItemsSource and the lookup for that picker's index. Its
        /// order and spelling therefore decide both what the server receives and what getProfile
        /// can match.
        /// </summary>
        private List<string> genderList;
        private List<string> userTypeList;
        private List<string> gradeList;
        private List<string> studyFieldList;
        private List<string> lookingForList;
        private List<string> educationTypeList;
        private List<string> americanTypeList;
        private List<string> budget_dollars;
        private List<string> budget_EGP;


        public ProfileEditPage()
        {
            _restClient = new RestClient();
            errorStr = "";
            imgUploadStr = "";
            genderList = new List<string>() { "Male", "Female" };
            userTypeList = new List<string>() { "Parent", "UnderGraduate", "PostGraduate" };
            gradeList = new List<string>() { "Grade 10", "Grade 11", "Grade 12" };
            studyFieldList = new List<string>() {
                                "Medicine",
                                "Engineering",
                                "Pharmacy",
                                "Business Administration",
                                "Economics",
                                "Law",
                                "Agriculture",
                                "Computer Science",
                                "Dentistry",
                                "Architecture",
                                "Tourism and Hotel Management",
                                "Mass Communication and Media Studies",
                                "Education",
                                "Science",
                                "Arts and Humanities",
                                "Social Sciences",
                                "Nursing",
                                "Environmental Science",
                                "Nutrition and Dietetics",
                                "Fine Arts",
                                "Sustainable Design Engineering",
                                "Entrepreneurship",
                                "Graphic Design",
                                "Business and Human Resources Management",
                                "Digital Media",
                                "Business and Marketing",
                                "Psychology",
                                "Computing",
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
                                "Energy Engineering",
                                "Physical Therapy",
                                "Electronic Engineering",
                                "Aerospace Engineering and Pilot Studies",
                                "Political Science",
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
                                "Business Informatics",
                                "Computers and Artificial Intelligence",
                                "Design",
                                "Biotechnology",
                                "Informatics and Computer Science"
                                };
            lookingForList = new List<string>() { "Diploma", "Master's degree", "Doctorate degree", "MBA", "Training", "Scholarship" };
            educationTypeList = new List<string>() { "American diploma", "IGCSE diploma", "Canadian diploma",  "International baccalaureate diploma", "French baccalaureate diploma",  "German abitur", "BTEC", "Thanaweya amma", "WAEC", "Other" };
            americanTypeList = new List<string>() { "EST","ACT","Digital SAT" };

            budget_dollars = new List<string>() { "<2000 USD", "2000 USD - 10000 USD", "10000 USD - 20000 USD", ">20000 USD" };
            budget_EGP = new List<string>() { "<100000 EGP", "100000 EGP - 200000 EGP", "200000 EGP - 300000 EGP", ">300000 EGP" };
            // The lists are built before this, and every line below uses control fields that must
            // exist after it.
            InitializeComponent();
            // Layout direction follows App.RTL, read once when the page is built.
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Shows the cached avatar URL. An empty value leaves the image as it is, while a value
            // that is not an absolute URI makes the Uri constructor throw.
            if (!Preferences.Get("image", "").Equals(""))
            {
                ImgUser.Source = ImageSource.FromUri(new System.Uri(Preferences.Get("image", "")));
            }
            // Handlers are attached before getProfile runs, so the selections it makes later fire
            // them and set field visibility as a user's choice would.
            btnSave.Clicked += BtnSave_Clicked;
            var tapGestureRecognizerImg_Take_tap = new TapGestureRecognizer();
            tapGestureRecognizerImg_Take_tap.Tapped += Img_take_tap_TappedAsync;
            imgTakeImage.GestureRecognizers.Add(tapGestureRecognizerImg_Take_tap);
            pickerCountry.SelectedIndexChanged += PickerCountry_SelectedIndexChanged;
            pickerUserType.SelectedIndexChanged += PickerUserType_SelectedIndexChanged;
            studyingAbroadSwitch.Toggled += StudyingAbroadSwitch_Toggled;
            pickerEducationType.SelectedIndexChanged += PickerEducationType_SelectedIndexChanged;

            pickerGender.ItemsSource = genderList;
            pickerUserType.ItemsSource = userTypeList;

            pickerEducationType.ItemsSource = educationTypeList;
            pickerYourGrade.ItemsSource = gradeList;
            pickerStudyFiled.ItemsSource = studyFieldList;
            pickerLookingFor.ItemsSource = lookingForList;
            pickerAmericanType.ItemsSource = americanTypeList;

            pickerRangeEGP.ItemsSource = budget_EGP;
            pickerRangeUSD.ItemsSource = budget_dollars;

            // Country.json supplies country names and each country's city list; both country
            // pickers share its data list.
            countryResponse = Helpers.JsonHelper.ReadJsonFromFile<Country>("Country.json");
            pickerCountry.ItemsSource = countryResponse.data;
            pickerDesiredDestination.ItemsSource = countryResponse.data;
            // getProfile is async void and not awaited. The constructor returns at once, and the
            // fields fill in whenever the response arrives.
            getProfile();
            var tapGestureRecognizerLbDeleteAccount_tap = new TapGestureRecognizer();
            tapGestureRecognizerLbDeleteAccount_tap.Tapped += LbDeleteAccount_tap_Tapped;
            lbDeleteAccount.GestureRecognizers.Add(tapGestureRecognizerLbDeleteAccount_tap);
        }

        /// <summary>
        /// Only index 0 ("American diploma") shows the test type picker. The old test choice is
        /// cleared on every change, so a hidden picker sends an empty value.
        /// </summary>
        private void PickerEducationType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            pickerAmericanType.SelectedIndex = -1;
            if (pickerEducationType.SelectedIndex == 0)
            {
                fAmericanType.IsVisible = true;
            }
            else {
                fAmericanType.IsVisible = false;
            }
        }

        /// <summary>
        /// Every toggle clears the destination and both budgets. When on, it shows the destination
        /// and the USD budget; when off, it shows the EGP budget only. A budget chosen before the
        /// toggle therefore never survives it.
        /// </summary>
        private void StudyingAbroadSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            pickerDesiredDestination.SelectedIndex = -1;
            pickerRangeUSD.SelectedIndex = -1;
            pickerRangeEGP.SelectedIndex = -1;
            if (studyingAbroadSwitch.IsToggled)
            {
                frameDestination.IsVisible = true;
                frameUsdRange.IsVisible = true;
                    frameEgpRange.IsVisible = false;
            }
            else {
                frameDestination.IsVisible = false;
                frameUsdRange.IsVisible = false;
                frameEgpRange.IsVisible = true;
            }
        }

        /// <summary>
        /// Clears the school name and the dependent pickers, then sets visibility by type. Parent
        /// (0) hides all study fields. UnderGraduate (1) shows school, education type, grade, study
        /// field and the abroad switch. PostGraduate (2) shows study field, looking-for and the
        /// switch. Each branch turns the switch off, which fires its handler only if it was on.
        /// With index -1 no branch runs, so values are cleared but visibility stays as it was.
        /// </summary>
        private void PickerUserType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            enSchool_name.Text = "";
            pickerEducationType.SelectedIndex = -1;
            pickerYourGrade.SelectedIndex = -1;
            pickerStudyFiled.SelectedIndex = -1;
            pickerDesiredDestination.SelectedIndex = -1;
            pickerLookingFor.SelectedIndex = -1;
            pickerRangeEGP.SelectedIndex = -1;
            pickerRangeUSD.SelectedIndex = -1;
            pickerRangeEGP.SelectedIndex = -1;
            //Parent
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
                studyingAbroadSwitch.IsToggled = false;
            }
            else if(pickerUserType.SelectedIndex == 1) //UnderGraduate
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
            else if (pickerUserType.SelectedIndex == 2) //PostGraduate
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

        /// <summary>
        /// Binds the selected country's cities to the city picker. Once the profile is loaded, it
        /// selects the saved city if that name is in the list; for example, a saved city missing
        /// from Country.json leaves no city chosen here.
        /// </summary>
        private void PickerCountry_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            List<string> citiesTemp = countryResponse.data[pickerCountry.SelectedIndex].cities;
            pickerCity.ItemsSource = citiesTemp;
            var indeTemp = userDataModel == null ? -1 : citiesTemp.IndexOf(userDataModel.city);
            if (indeTemp >= 0)
            {
                pickerCity.SelectedIndex = indeTemp;
            }
        }

        /// <summary>
        /// Appends one line to errorStr per failed rule: empty first name, missing or malformed
        /// email, or no user type. Other fields are not checked, and an empty errorStr lets the
        /// save go ahead.
        /// </summary>
        void validation()
        {
            if (string.IsNullOrWhiteSpace(enFName.Text))
            {
                errorStr = errorStr + AppResources.f_name + "* \r\n";
            }
            if (string.IsNullOrWhiteSpace(enEmail.Text) || !IsValidEmail(enEmail.Text))
            {
                errorStr = errorStr + AppResources.email + "*\r\n";
            }

            if (pickerUserType.SelectedIndex < 0)
            {
                errorStr = errorStr + AppResources.user_type + "*\r\n ";
            }
        }
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            try
            {
                // Normalize the domain
                email = System.Text.RegularExpressions.Regex.Replace(email, @"(@)(.+)$", DomainMapper,
                    System.Text.RegularExpressions.RegexOptions.None, System.TimeSpan.FromMilliseconds(200));
                // Examines the domain part of the email and normalizes it.
                string DomainMapper(System.Text.RegularExpressions.Match match)
                {
                    // Use IdnMapping class to convert Unicode domain names.
                    var idn = new System.Globalization.IdnMapping();
                    // Pull out and process domain name (throws ArgumentException on invalid)
                    string domainName = idn.GetAscii(match.Groups[2].Value);
                    return match.Groups[1].Value + domainName;
                }
            }
            catch (System.Text.RegularExpressions.RegexMatchTimeoutException)
            {
                return false;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
            try
            {
                return System.Text.RegularExpressions.Regex.IsMatch(email,
                    @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase, System.TimeSpan.FromMilliseconds(250));
            }
            catch (System.Text.RegularExpressions.RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the saved profile into the form. The user type is set first, so its handler
        /// clears the dependent fields before they are filled. The switch is set before the
        /// destination and budgets it would clear, and education type before the test type. The
        /// country comes after userDataModel is stored, so its handler can preselect the city.
        /// FindIndex gives -1 on no match, leaving that picker empty. Any exception, including a
        /// null field reaching ToLower, hides the progress frame and shows the connection alert.
        /// </summary>
        async void getProfile()
        {
            try
            {
                FramProgress.IsVisible = true;
                var response = await _restClient.GetAsync<LoginModel>(App.API_url + "getProfile.php",false);

                // A state other than "success", or an empty data list, leaves the form with its
                // defaults.
                if (!response.state.Equals("success") || (response.data.Count == 0))
                {
                    await DisplayAlert("Error", "Please try again!", "OK");
                }
                else
                {
                    userDataModel = response.data[0];

                    pickerUserType.SelectedIndex = userTypeList.FindIndex(item => item.ToLower().Equals(userDataModel.visitor_type.ToLower()));
                    studyingAbroadSwitch.IsToggled = userDataModel.is_studying_abroad.Equals("1");
                    pickerGender.SelectedIndex = genderList.FindIndex(item => item.ToLower().Equals(userDataModel.gender.ToLower()));
                    pickerEducationType.SelectedIndex = educationTypeList.FindIndex(item => item.ToLower().Equals(userDataModel.education_type.ToLower()));
                    pickerYourGrade.SelectedIndex = gradeList.FindIndex(item => item.ToLower().Equals(userDataModel.grade.ToLower()));
                    pickerStudyFiled.SelectedIndex = studyFieldList.FindIndex(item => item.ToLower().Equals(userDataModel.studyField.ToLower()));
                    pickerLookingFor.SelectedIndex = lookingForList.FindIndex(item => item.ToLower().Equals(userDataModel.postgraduate_looking_for.ToLower()));
                    pickerDesiredDestination.SelectedIndex = countryResponse.data.FindIndex(item => item.country.ToLower().Equals(userDataModel.studying_abroad_destination.ToLower()));
                    pickerCountry.SelectedIndex = countryResponse.data.FindIndex(item => item.country.ToLower().Equals(userDataModel.country.ToLower()));
                    pickerAmericanType.SelectedIndex = americanTypeList.FindIndex(item => item.ToLower().Equals(userDataModel.american_type.ToLower()));

                    pickerRangeUSD.SelectedIndex = budget_dollars.FindIndex(item => item.ToLower().Equals(userDataModel.budget_dollars.ToLower()));
                    pickerRangeEGP.SelectedIndex = budget_EGP.FindIndex(item => item.ToLower().Equals(userDataModel.budget_EGP.ToLower()));

                    enFName.Text = userDataModel.f_name;
                    enLName.Text = userDataModel.l_name;
                    enEmail.Text = userDataModel.email;
                    enMobile.Text = userDataModel.mobile;
                    enSchool_name.Text = userDataModel.school_name;

                    // A birth date that does not parse leaves the date picker unchanged.
                    var dateResult = System.DateTime.TryParse(userDataModel.birth_date, out System.DateTime dateTimeTemp);
                    if (dateResult)
                    {
                        dateTimeTemp = System.DateTime.Parse(userDataModel.birth_date);
                        pickerBirthDate.Date = dateTimeTemp;
                    }

                }
                FramProgress.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                FramProgress.IsVisible = false;
                await Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error ", "Ok");
            }
        }
        /// <summary>
        /// Asks for confirmation, then posts the stored id to delete_account.php. On success it
        /// clears the id and replaces MainPage with a new LoginPage inside its own NavigationPage,
        /// which drops the whole back stack.
        /// </summary>
        async void LbDeleteAccount_tap_Tapped(object sender, System.EventArgs e)
        {
            var isDelete = await DisplayAlert("Delete your account", "Your account will be deleted with us, are you sure?", "Yes", "No");
            if (isDelete)
            {
                FramProgress.IsVisible = true;
                var response = await _restClient.PostAsync<LoginModel>(App.API_url + "delete_account.php", new { id = Preferences.Get("id", "") }, false);
                FramProgress.IsVisible = false;
                // On failure only the first error is shown, and the stored id is kept.
                if (!response.state.Equals("success"))
                {
                    lbError.Text = response.error[0];
                    return;
                }
                Preferences.Set("id", "");
                Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new LoginPage());
            }
        }
        /// <summary>
        /// Loads a profile photo. It checks that picking is supported and that permission is
        /// already granted, since permission is only checked here, not requested. It then shows the
        /// photo and keeps its bytes as base64 in imgUploadStr for the save. Which branch runs
        /// depends on whether action equals the localized camera or gallery text.
        /// </summary>
        async void Img_take_tap_TappedAsync(object sender, System.EventArgs e)
        {
            var result = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage);

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await this.DisplayAlert("Photos Not Supported", ":( Picking photos is not supported on this device.", "OK");
                return;
            }

            string action = AppResources.gallery;


            if (action.Equals(AppResources.camera))
            {
                var statusCamera = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (statusCamera != PermissionStatus.Granted)
                {
                    Application.Current.MainPage.DisplayAlert("Permission ", "Camera permission required", "Ok");
                    return;
                }
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "cydeLor",
                    Name = System.DateTime.Now.ToString() + ".jpg",
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small
                });
                if (file == null)
                    return;
                string path = file.Path;
                ImgUser.Source = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });

                imgUploadStr = System.Convert.ToBase64String(ToArray(file.GetStream()));
                if (!string.IsNullOrWhiteSpace(imgUploadStr))
                {
                    ImgUser.IsVisible = true;
                }

            }
            else if (action.Equals(AppResources.gallery))
            {
                var statusGallery = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (statusGallery != PermissionStatus.Granted)
                {
                    Application.Current.MainPage.DisplayAlert("Camera Permission ", "Camera permission required , Picture Picker uses a photo library to select and upload your profile image", "Ok");
                    return;
                }
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium
                });
                if (file == null)
                    return;
                string path = file.Path;
                // The image source calls GetStream whenever Forms loads the picture, separately
                // from the stream read into imgUploadStr below.
                ImgUser.Source = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                using (var stream = file.GetStream())
                {
                    // ToArray rewinds to the start, so the whole file is encoded. For example,
                    // 300000 bytes become 400000 base64 characters.
                    imgUploadStr = System.Convert.ToBase64String(ToArray(stream));
                }
                if (!string.IsNullOrWhiteSpace(imgUploadStr))
                {
                    ImgUser.IsVisible = true;
                }
            }
        }

    }
}
