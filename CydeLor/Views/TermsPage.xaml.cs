/*
 * Xamarin.Forms page whose constructor only loads its layout, which is compiled from XAML at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPage : ContentPage
    {
        public TermsPage()
        {
            InitializeComponent();
        }
    }
}
