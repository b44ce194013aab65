/*
 * Builds the profile edit page from its XAML markup and then stores a reference to each named
 * element in a field, so the rest of the class can read and change those controls in code. The
 * markup must load first, because every lookup after it searches the name scope that the load
 * creates. The lookups use only names and do not depend on each other, so their order after the
 * load does not matter.
 */
using Xamarin.Forms;

namespace CydeLor.Views {
    public partial class ProfileEditPage : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// Every field the rest of the page touches is set here, so a control used before this
        /// method has run is still null.
        /// </summary>
        private void __InitComponentRuntime() {
            // Parses the markup attached to this type, builds the element tree and registers each
            // element's name in the page's name scope.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ProfileEditPage));
            // Each lookup must match the x:Name string in the markup exactly, including case. If
            // the name is missing from the markup, the field stays null; if the element has a
            // different type, the cast inside FindByName throws.
            stackSignUp = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stackSignUp");
            ImgUser = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgUser");
            imgTakeImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imgTakeImage");
            // The four text inputs are the project's own CustomEntry type, not the plain Entry, so
            // the markup must declare them with that type too.
            enFName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.CustomEntry>(
            this, "enFName");
            enLName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.CustomEntry>(
            this, "enLName");
            enEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.CustomEntry>(
            this, "enEmail");
            enMobile = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.CustomEntry>(
            this, "enMobile");
            // The birth date uses the project's BorderlessDatePicker type, so code that reads it
            // gets a date value rather than text.
            pickerBirthDate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.BorderlessDatePicker>(
            this, "pickerBirthDate");
            pickerCountry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "pickerCountry");
            pickerCity = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "pickerCity");
            pickerGender = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "pickerGender");
            pickerUserType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "pickerUserType");
            // The frame and its picker are bound to separate fields, so code can reach the outer
            // container and the picker inside it on their own.
            fEduType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "fEduType");
            pickerEducationType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerEducationType");
            enEducationTypeOther = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.CustomEntry>(
            this, "enEducationTypeOther");
            fAmericanType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "fAmericanType");
            pickerAmericanType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerAmericanType");
            enSchool_name = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CydeLor.Themes.CustomEntry>(
            this, "enSchool_name");
            fGrade = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "fGrade");
            pickerYourGrade = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "pickerYourGrade");
            frameLookingFor = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(
            this, "frameLookingFor");
            pickerLookingFor = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerLookingFor");
            // The studying-abroad layout and its switch are separate fields, so the switch value
            // can be read apart from the layout that holds it.
            stackStudyingAbroad = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(
            this, "stackStudyingAbroad");
            studyingAbroadSwitch = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Switch>(
            this, "studyingAbroadSwitch");
            frameEgpRange = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "frameEgpRange");
            pickerRangeEGP = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerRangeEGP");
            frameUsdRange = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "frameUsdRange");
            pickerRangeUSD = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerRangeUSD");
            frameDestination = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(
            this, "frameDestination");
            pickerDesiredDestination = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerDesiredDestination");
            frameStudyFiled = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(
            this, "frameStudyFiled");
            pickerStudyFiled = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(
            this, "pickerStudyFiled");
            // The error label and the delete-account label are plain Label fields, set here before
            // any code writes text to them.
            lbError = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbError");
            lbDeleteAccount = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(
            this, "lbDeleteAccount");
            btnSave = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btnSave");
            // FramProgress is the last lookup. Like every field above it, it is null until this
            // method has run.
            FramProgress = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(
            this, "FramProgress");
        }
    }
}
