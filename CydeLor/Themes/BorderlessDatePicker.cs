/*
 * Declares a DatePicker subtype with no members of its own, so it acts as a plain DatePicker
 * unless something handles this type.
 */
using Xamarin.Forms;

namespace CydeLor.Themes
{
    public class BorderlessDatePicker : DatePicker
    {
    }
}
