/*
 * XAML markup extension that treats its Text as a key in the "CydeLor.AppResources" resource
 * table. It looks the key up for the culture reported by the multilingual plugin and falls back to
 * the key itself when no entry exists.
 */
using Plugin.Multilingual;
using System;
using System.Globalization;
using System.Reflection;  
using System.Resources; 
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Helpers
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "CydeLor.AppResources";
        /// <summary>
        /// One ResourceManager is built on first use and shared by every instance of the extension.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key gives an empty string, so no lookup is attempted.
            if (Text == null)
                return "";
            
            // The culture is read on each call, so a culture change only affects values provided
            // after it.
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;
              var translation = resmgr.Value.GetString(Text, ci);
                     if (translation == null)
                     {
                         translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
                     }
                     return translation;
        }
    }
}
