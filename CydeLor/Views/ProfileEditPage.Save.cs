/*
 * Submits the edited profile. BtnSave_Clicked calls validation from the other half of the partial
 * class, which appends messages to errorStr, and stops if any are there. Otherwise it fetches a
 * push token and turns each picker's selected index back into text, using the same lists and
 * country data the constructor bound. It then posts the result to edit_profile.php and, on
 * success, copies the returned user into Preferences before leaving the page. ToArray turns a
 * photo stream into bytes, which the image handler base64-encodes into imgUploadStr so that this
 * save can send it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using CydeLor.Internet;
using CydeLor.Models;
using CydeLor.Themes;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlResourceId("CydeLor.Views.ProfileEditPage.xaml", "Views/ProfileEditPage.xaml", typeof(CydeLor.Views.ProfileEditPage))]

namespace CydeLor.Views
{
    public partial class ProfileEditPage : ContentPage
    {
        private StackLayout stackSignUp;
        private Image ImgUser;
        private Image imgTakeImage;
        private CustomEntry enFName;
        private CustomEntry enLName;
        private CustomEntry enEmail;
        private CustomEntry enMobile;
        private BorderlessDatePicker pickerBirthDate;
        private Picker pickerCountry;
        private Picker pickerCity;
        private Picker pickerGender;
        private Picker pickerUserType;
        private Frame fEduType;
        private Picker pickerEducationType;
        private CustomEntry enEducationTypeOther;
        private Frame fAmericanType;
        private Picker pickerAmericanType;
        private CustomEntry enSchool_name;
        private Frame fGrade;
        private Picker pickerYourGrade;
        private Frame frameLookingFor;
        private Picker pickerLookingFor;
        private StackLayout stackStudyingAbroad;
        private Switch studyingAbroadSwitch;
        private Frame frameEgpRange;
        private Picker pickerRangeEGP;
        private Frame frameUsdRange;
        private Picker pickerRangeUSD;
        private Frame frameDestination;
        private Picker pickerDesiredDestination;
        private Frame frameStudyFiled;
        private Picker pickerStudyFiled;
        private Label lbError;
        private Label lbDeleteAccount;
        private Button btnSave;
        private Frame FramProgress;

        /// <summary>
        /// Runs once, from the constructor, before any of the control fields above are used there.
        /// </summary>
        private void InitializeComponent()
        {
            __InitComponentRuntime();
        }

        private async void BtnSave_Clicked(object sender, EventArgs e)
        {
            // The progress frame is shown first, so each return path below hides it again.
            FramProgress.IsVisible = true;
            validation();
            // validation only appends to errorStr, so it is cleared right after being shown.
            // Without that, the next tap would repeat the old messages and fail even after the
            // form is corrected.
            if (!errorStr.Equals(""))
            {
                lbError.Text = errorStr;
                errorStr = "";
                FramProgress.IsVisible = false;
                return;
            }
            // The token is fetched on every save and stored on App, so the value posted is the
            // current one.
            App.FirebaseToken = await CrossFirebasePushNotification.Current.GetTokenAsync();
            // Each picker value follows one rule: index -1 (nothing chosen) becomes an empty
            // string, and any other index picks from the list bound as that picker's ItemsSource.
            // For example, study field index 7 gives "Computer Science".
            var StudyFiled = pickerStudyFiled.SelectedIndex >= 0 ? studyFieldList[pickerStudyFiled.SelectedIndex] : "";
            var educationType = pickerEducationType.SelectedIndex >= 0 ? educationTypeList[pickerEducationType.SelectedIndex] : "";


            // The property names become the posted field names. currentCity indexes the cities of
            // the country selected now, which matches pickerCity only because
            // PickerCountry_SelectedIndexChanged bound that same city list. desiredCountry indexes
            // countryResponse.data, which also backs pickerDesiredDestination.
            var _params = new
            {
                id = Preferences.Get("id", ""),
                firebaseToken = App.FirebaseToken,
                fName = enFName.Text,
                lName = enLName.Text,
                email = enEmail.Text,
                mobile = enMobile.Text,
                currentCountry = pickerCountry.SelectedIndex >= 0 ? countryResponse.data[pickerCountry.SelectedIndex].country : "",
                currentCity = pickerCity.SelectedIndex >= 0 ? countryResponse.data[pickerCountry.SelectedIndex].cities[pickerCity.SelectedIndex] : "",
                gender = pickerGender.SelectedIndex >= 0 ? genderList[pickerGender.SelectedIndex] : "",
                birthDate = pickerBirthDate.Date, // date

                userType = pickerUserType.SelectedIndex >= 0 ? userTypeList[pickerUserType.SelectedIndex] : "",
                universityName = enSchool_name.Text,
                educationType = educationType,
                currentGrade = pickerYourGrade.SelectedIndex >= 0 ? gradeList[pickerYourGrade.SelectedIndex] : "",
                study_in_abroad = studyingAbroadSwitch.IsToggled ? "1" : "0",
                desiredCountry = pickerDesiredDestination.SelectedIndex >= 0 ? countryResponse.data[pickerDesiredDestination.SelectedIndex].country : "",
                StudyFiled = StudyFiled,
                lookingFor = pickerLookingFor.SelectedIndex >= 0 ? lookingForList[pickerLookingFor.SelectedIndex] : "",
                image = imgUploadStr,
                americanType = pickerAmericanType.SelectedIndex >= 0 ? americanTypeList[pickerAmericanType.SelectedIndex] : "",
                budget_egp = pickerRangeEGP.SelectedIndex >= 0 ? budget_EGP[pickerRangeEGP.SelectedIndex] : "",
                budget_usd = pickerRangeUSD.SelectedIndex >= 0 ? budget_dollars[pickerRangeUSD.SelectedIndex] : "",
            };
            // The reply is read as a LoginModel: state "fail" carries messages in error, and
            // otherwise data[0] holds the saved user.
            var data = await _restClient.PostAsync<LoginModel>(App.API_url + "/edit_profile.php", _params, false);
            FramProgress.IsVisible = false;
            if (data.state.Equals("fail"))
            {
                // Only the first error message is shown, and the page stays open so the form can
                // be corrected.
                lbError.Text = data.error[0];
                return;
            }
            else
            {
                lbError.IsVisible = false;
                // The server's values overwrite the cached ones, so readers of these keys see the
                // edit. The constructor loads the avatar from "image" the next time the page
                // opens.
                Preferences.Set("id", data.data[0].id);
                Preferences.Set("code", data.data[0].code);
                Preferences.Set("email", data.data[0].email);
                Preferences.Set("mobile", data.data[0].mobile);
                Preferences.Set("name", data.data[0].name);
                Preferences.Set("image", data.data[0].image);
                await Navigation.PopAsync();
            }
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Copies a whole stream into a byte array. A MemoryStream is copied directly. Any other
        /// stream is rewound when seekable, read up to s.Length bytes and then returned to its old
        /// position.
        /// </summary>
        public byte[] ToArray(System.IO.Stream s)
        {
            if (s == null)
                throw new ArgumentNullException("s");
            if (!s.CanRead)
                throw new ArgumentException("Stream cannot be read");
            var ms = s as System.IO.MemoryStream;
            if (ms != null)
                return ms.ToArray();

            // A stream that cannot seek is read from wherever it currently stands and is not
            // restored.
            long pos = s.CanSeek ? s.Position : 0;
            if (pos != 0)
                s.Seek(0, System.IO.SeekOrigin.Begin);

            byte[] result = new byte[s.Length];
            int read = 0, count;
            // Read may return fewer bytes than asked, so the loop keeps filling from offset read.
            // A 10000-byte file might arrive as 4096, 4096 and 1808 bytes. A 0 return (end of
            // stream) stops it early and leaves the rest of the array zero.
            while (read < result.Length && (count = s.Read(result, read, result.Length - read)) > 0)
            {
                read += count;
            }
            // Puts the caller's position back, so a stream rewound above is not left at its end.
            if (s.CanSeek)
                s.Seek(pos, System.IO.SeekOrigin.Begin);
            return result;
        }
    }
}
