/*
 * Stands in for drawing the screen: where Android renders native views for the user to touch, this
 * writes the page chain as lines of text, and commands reach views through those lines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>
    /// Draws the screen as text: the page on top, each visible view in order, the flyout menu,
    /// then an open dialog. Views are named by their x:Name, which is also how commands find them.
    /// </summary>
    public static class ScreenText
    {
        public static string Describe(List<Page> shown, object dialog)
        {
            var text = new StringBuilder();
            var top = shown.LastOrDefault();
            if (top != null)
            {
                text.AppendLine($"== {top.GetType().Name}: {top.Title} ==");
                Write(text, top);
            }
            // The menu is written for every FlyoutPage in the chain, whether or not IsPresented is
            // set, while on a phone Android shows the flyout only while it is presented.
            foreach (var flyout in shown.OfType<FlyoutPage>())
            {
                text.AppendLine("-- menu --");
                Write(text, flyout.Flyout);
            }
            switch (dialog)
            {
                case AlertArguments alert:
                    text.AppendLine($"** alert: {alert.Title}: {alert.Message} {(alert.Accept == null ? "" : "[" + alert.Accept + "] ")}[{alert.Cancel}] (yes or no)");
                    break;
                case PromptArguments prompt:
                    text.AppendLine($"** prompt: {prompt.Title}: {prompt.Message} ({prompt.Placeholder}) [{prompt.Accept}] [{prompt.Cancel}] (the text; empty for cancel)");
                    break;
                case ActionSheetArguments sheet:
                    text.AppendLine($"** choose: {sheet.Title}: {string.Join(" | ", sheet.Buttons)} [{sheet.Cancel}] (a choice; empty for cancel)");
                    break;
            }
            return text.ToString();
        }

        /// <summary>
        /// The visible view of that name: on the page on top first, then in a flyout menu.
        /// </summary>
        public static View Find(List<Page> shown, string name)
        {
            // A closed flyout's views can be found here too, so commands can tap menu items that
            // Android would not show.
            var pages = new[] { shown.LastOrDefault() }.Concat(shown.OfType<FlyoutPage>().Select(f => f.Flyout));
            return pages.Where(p => p != null).SelectMany(Visible).OfType<View>().FirstOrDefault(v => v.StyleId == name);
        }

        internal static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return element;
            // Rows are not searched, so views inside a list or carousel item can never be found by
            // name; rows are reached only by their index.
            if (element is ListView || element is ItemsView)
            {
                yield break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(Visible))
            {
                yield return child;
            }
        }

        private static void Write(StringBuilder text, Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            string name = element.StyleId == null ? "" : " " + element.StyleId;
            switch (element)
            {
                case Button button:
                    text.AppendLine($"button{name}: {button.Text}");
                    return;
                case ImageButton imageButton:
                    text.AppendLine($"button{name}: {Source(imageButton.Source)}");
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    text.AppendLine($"tap{name}: {Texts(view)}");
                    return;
                case Label label:
                    string labelText = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrEmpty(labelText))
                    {
                        text.AppendLine($"label{name}: {labelText}");
                    }
                    return;
                case Entry entry:
                    string typed = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    text.AppendLine($"entry{name}: \"{typed}\" ({entry.Placeholder})");
                    return;
                case Editor editor:
                    text.AppendLine($"editor{name}: \"{editor.Text}\" ({editor.Placeholder})");
                    return;
                case Picker picker:
                    var items = picker.Items.Select((item, i) => i == picker.SelectedIndex ? "[" + item + "]" : item);
                    text.AppendLine($"picker{name} ({picker.Title}): {string.Join(" | ", items)}");
                    return;
                case Switch toggle:
                    text.AppendLine($"switch{name}: {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case CheckBox check:
                    text.AppendLine($"checkbox{name}: {(check.IsChecked ? "on" : "off")}");
                    return;
                case DatePicker date:
                    text.AppendLine($"date{name}: {date.Date:yyyy-MM-dd}");
                    return;
                case Image image:
                    if (image.Source != null)
                    {
                        text.AppendLine($"image{name}: {Source(image.Source)}");
                    }
                    return;
                case WebView web:
                    text.AppendLine($"web{name}: {(web.Source as UrlWebViewSource)?.Url}");
                    return;
                case ListView list:
                    text.AppendLine($"list{name}:");
                    WriteItems(text, list.ItemsSource, list.ItemTemplate, -1);
                    return;
                case CarouselView carousel:
                    text.AppendLine($"carousel{name}:");
                    WriteItems(text, carousel.ItemsSource, carousel.ItemTemplate, carousel.Position);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Write(text, child);
            }
        }

        /// <summary>
        /// Each item as its template shows it, numbered from 0; the current one of a carousel marked.
        /// </summary>
        private static void WriteItems(StringBuilder text, IEnumerable items, DataTemplate template, int current)
        {
            int index = 0;
            foreach (object item in items ?? new object[0])
            {
                // Each item gets fresh template content bound to it, not the cells the list itself
                // holds, as Android's rendered rows would be. A ListView passes -1, so none of its
                // rows get the "*" mark.
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                text.AppendLine($"  {(index == current ? "*" : " ")}{index}. {Texts(view)}");
                index++;
            }
        }

        private static string Texts(Element element)
        {
            var parts = Visible(element).Select(e => e is Label label ? label.Text : e is Image image && image.Source != null ? Source(image.Source) : null);
            return string.Join(" / ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        private static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                default:
                    return "(picture)";
            }
        }
    }
}
