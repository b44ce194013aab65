/*
 * Sets up the app's tabbed shell: right-to-left layout when App.RTL is set, Android tabs at the
 * bottom without swipe paging, and the third tab opened first.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using CydeLor.Helpers;

namespace CydeLor.Views
{
    public partial class TabPage : Xamarin.Forms.TabbedPage
	{
        public TabPage()
        {
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            On<Android>().SetIsSwipePagingEnabled(false);

            // This must run after InitializeComponent has filled Children, and it needs at least
            // three tabs there.
            CurrentPage = Children[2];
        }
    }
}
