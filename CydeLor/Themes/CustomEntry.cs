/*
 * Extends Entry with three bindable settings: border colour (default gray), corner radius (default
 * 0) and a curved-corner switch (default true). Only the values are stored here; there is no
 * drawing code.
 */
using Xamarin.Forms;

namespace CydeLor.Themes
{
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Each registered name must equal its CLR property name so that bindings and styles
        /// targeting BorderColor and the others reach this store; the wrappers below only call
        /// GetValue and SetValue.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Gray);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(CustomEntry), 0);

        public static readonly BindableProperty IsCurvedCornersEnabledProperty =
            BindableProperty.Create(nameof(IsCurvedCornersEnabled), typeof(bool), typeof(CustomEntry), true);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool IsCurvedCornersEnabled
        {
            get { return (bool)GetValue(IsCurvedCornersEnabledProperty); }
            set { SetValue(IsCurvedCornersEnabledProperty, value); }
        }
    }
}
