/*
 * Reformats an Entry's text against Mask on each change. The handler, hooked on attach and
 * unhooked on detach, rebuilds the text and writes it back only if it differs, so the change event
 * raised by its own write stops there.
 */
using System.Text;
using Xamarin.Forms;

namespace CydeLor.Themes
{
    /// <summary>
    /// Each X of Mask takes one typed character; the mask's other characters are put between them.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += Entry_TextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= Entry_TextChanged;
            base.OnDetachingFrom(entry);
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (string.IsNullOrEmpty(entry.Text) || string.IsNullOrEmpty(Mask))
            {
                return;
            }
            var masked = new StringBuilder();
            foreach (char c in entry.Text)
            {
                // A typed literal that matches the next mask character is kept as is, so typing
                // 12/3 for XX/XX keeps one slash.
                if (masked.Length < Mask.Length && Mask[masked.Length] != 'X' && c == Mask[masked.Length])
                {
                    masked.Append(c);
                    continue;
                }
                // Otherwise pending literals come first: 1234 for XX/XX becomes 12, then /, then
                // 34.
                while (masked.Length < Mask.Length && Mask[masked.Length] != 'X')
                {
                    masked.Append(Mask[masked.Length]);
                }
                // A full mask drops the rest, so 12345 still gives 12/34; a trailing literal
                // appears only once another character arrives.
                if (masked.Length == Mask.Length)
                {
                    break;
                }
                masked.Append(c);
            }
            if (entry.Text != masked.ToString())
            {
                entry.Text = masked.ToString();
            }
        }
    }
}
