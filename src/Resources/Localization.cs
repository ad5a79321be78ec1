/*
 * Loads a flat key-to-translation table from an XML file embedded in the assembly and answers
 * lookups from it. The file is chosen by the current culture's two-letter language name, and an
 * unsuffixed file is used when that read fails. Init loads eagerly, while Get loads on first use;
 * the static table is then shared by all later calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Linq;
using Xamarin.Forms;
using DeckShelf;

namespace DeckShelf.Resources
{
    public class TranslatedString
    {
        public string Key { get; set; }
        public string Translation { get; set; }
    }
    static class Localization
    {
        static Dictionary<string, string> strings;

        public static void Init()
        {
            strings = LoadXMLData();
        }

        public static string Get(string key)
        {
            if(strings == null)
            {
                strings = LoadXMLData();
            }

            try
            {
                return strings[key];
            }
            catch(KeyNotFoundException)
            {
                // Unknown keys come back unchanged, so callers show the key instead of failing.
                return key;
            }
        }

        static Dictionary<string, string> LoadXMLData()
        {
            // Every descendant of the Strings root becomes an entry. ToDictionary throws on a
            // repeated Key, and an element without a Key attribute throws as well.
            return XDocument.Parse(GetXMLFile()).Element("Strings").Descendants().Select(s => new TranslatedString
            {
                Key = s.Attribute("Key").Value,
                Translation = s.Value
            }).ToList().ToDictionary(x => x.Key, x => x.Translation);
        }
        
        static string GetXMLFile()
        {
            var ci = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            string result = string.Empty;
            string baseName = "DeckShelf.Droid.";
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            try
            {
                // For a culture whose language is "de", this reads
                // DeckShelf.Droid.Localization.Strings.Strings-de.xml.
                using (Stream stream = assembly.GetManifestResourceStream(baseName + "Localization.Strings.Strings-" + ci + ".xml"))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                return result;
            }
            catch(Exception)
            {
                // A missing culture file yields a null stream, which StreamReader rejects with an
                // exception that leads here to read the default file.
                using (Stream stream = assembly.GetManifestResourceStream(baseName + "Localization.Strings.Strings.xml"))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                return result;
            }
        }
    }    
}
