using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using Android.App;
using Android.Content.Res;
using Android.OS;
using DeckShelf;

namespace DeckShelf.Resources
{
    /// <summary>
    /// Base for platform locales; the culture is resolved once at construction and reused for every
    /// lookup.
    /// </summary>
    abstract class Locale : ILocale
    {
        protected const string DEFAULT_LANGUAGE = "en";

        public abstract void ApplyLocale();

        // Grabs the platform specific language code based in user OS settings
        protected abstract string GetNetLanguage();

        // Adds support for coutries that are using differnt languages 
        // e.g. Canada(CA) or Switzerland(CH) cannot use AppResources.ca.resx since it does not exist
        //      so .net tries to fallback to main language EN.  This will allow fallback to another language
        protected abstract string GetNetFallbackLanguage(string languageCode);

        // Allows C# to get applied locale 
        public System.Globalization.CultureInfo CI { get; private set; }

        public Locale()
        {
            // Calls abstract members from the base constructor, so overrides run before the
            // derived constructor body.
            CI = GetCurrentCultureInfo();
        }

        /// <summary>
        /// Missing keys fall back to the key itself, so the UI shows something rather than failing.
        /// </summary>
        public string NativeOrKey(string key)
        {
            string value = Fetch(key);
            return value == null ? key : value;
        }

        /// <summary>
        /// Unlike NativeOrKey, a missing key is treated as an error.
        /// </summary>
        public string Native(string key)
        {
            string value = Fetch(key);
            if(value == null)
                throw new ArgumentException("Key " + key + " was not found in resources", key);
            else
                return value;
        }

        private string Fetch(string key)
        {
            //Get a handle on our resource fille
            ResourceManager resourceManager = new ResourceManager(
                            "DeckShelf.Resources.AppResources",
                            typeof(Locale).GetTypeInfo().Assembly);

            return resourceManager.GetString(key, CI);
        }

        protected CultureInfo GetCurrentCultureInfo()
        {
            string netLanguage = GetNetLanguage();

            // Tries the full platform code first, then the bare language with a platform fallback,
            // then English.
            CultureInfo ret = null;
            try
            {
                ret = new CultureInfo(netLanguage);

            } 
            catch(CultureNotFoundException)
            {
                try
                {
                    ret = new CultureInfo(GetNetFallbackLanguage(LanguageCode(netLanguage)));
                }
                catch (CultureNotFoundException)
                {
                    ret = new CultureInfo(DEFAULT_LANGUAGE);
                }
            }

            return ret;
        }

        private string LanguageCode(string platformCultureString)
        {
            // it might come as en, or en-US, or en_US
            string value = platformCultureString.Replace("_", "-");
            if(value.IndexOf("-", StringComparison.Ordinal) == -1)
                return value;
            else 
                return value.Split('-')[0];
        }
    }
}
