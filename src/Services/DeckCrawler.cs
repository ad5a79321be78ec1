/*
 * Fetches a popular-decks HTML page for a chosen deck category and scrapes each listed deck's name
 * and card keys into ExtractedDeck objects. GetParamString turns the category into a query string
 * appended to the endpoint. GetPopularDecks sends the request on one lazily created, shared
 * HttpClient. Every failure returns null, and the static parseError flag, reset on each call,
 * tells a scraping failure apart from a network or HTTP one.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using HtmlAgilityPack;
using DeckShelf;
using Newtonsoft.Json;

namespace DeckShelf.Services
{
    static class DeckCrawler
    {

        /// <summary>
        /// This is read on every access, so setting the ROYALEAPI_URL environment variable
        /// redirects requests to another host; otherwise the public site is used.
        /// </summary>
        static string DeckEndpoint => (Environment.GetEnvironmentVariable("ROYALEAPI_URL") ?? "https://royaleapi.com") + "/decks/popular";
        const string PvP_ParamString  = "?time=3d&players=PvP&type={0}&size=20&sort={1}&max_trophies=10000&mode=digest";
        const string GC_ParamString = "?time=3d&sort={0}&size=20&players=PvP&min_trophies=0&max_trophies=8000&mode=digest&type=GC&win_count=12";
        const string TvT_ParamString = "?time=3d&sort=pop&size=20&players=TvT&min_trophies=0&max_trophies=8000&mode=digest";
        static HttpClient client;
        internal static bool parseError;

        static string GetParamString(DeckType type)
        {
            if(type == DeckType.TvT)
            {
                return TvT_ParamString;
            }

            else if(type == DeckType.Grand_Challenge)
            {
                return string.Format(GC_ParamString, "pop");
            }
            else if (type == DeckType.Grand_Challenge_WR)
            {
                return string.Format(GC_ParamString, "win");
            }

            // A category handled neither above nor in the switch leaves both names empty, giving
            // "type=" and "sort=" with no values in the query.
            string typeName = "";
            string sortName = "";
            switch (type)
            {
                case DeckType.Ladder:
                    typeName = "Ladder";
                    sortName = "pop";
                    break;
                case DeckType.Top_Ladder:
                    typeName = "TopLadder";
                    sortName = "pop";
                    break;
                case DeckType.Ladder_WR:
                    typeName = "Ladder";
                    sortName = "win";
                    break;
                case DeckType.All:
                    typeName = "All";
                    sortName = "pop";
                    break;
            }
            // For example, Ladder_WR gives
            // ?time=3d&players=PvP&type=Ladder&size=20&sort=win&max_trophies=10000&mode=digest.
            return string.Format(PvP_ParamString, typeName, sortName);
        }

        public static async Task<ExtractedDeck[]> GetPopularDecks(DeckType type)
        {
            parseError = false;
            if(client == null)
            {
                client = new HttpClient(new HttpClientHandler());
            }
            string result;
            #region HTTP GET
            try
            {
                var response = await client.GetAsync(DeckEndpoint + GetParamString(type));

                // A non-success status returns null with parseError still false.
                if (!response.IsSuccessStatusCode)
                    return null;

                result = await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                return null;
            }
            #endregion
            #region HTML Parse
            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(result);

                var container = doc.GetElementbyId("decksContainer");
                // The first three div children of the container are skipped, and only the divs
                // after them are read as deck entries.
                var items = container.Elements("div").Skip(3);

                // ToArray forces the lazy Select to run here, so a malformed entry throws inside
                // this try and sets parseError.
                return items.Select(x =>
                {
                    var cont = x.Elements("div").ToList();

                    // The name is the trimmed text of the second div inside the entry's first div.
                    string name = cont[0].Elements("div").ToList()[1].InnerText.Trim();

                    // The second div's id, minus its first five characters, is read as a
                    // comma-separated key list, so "xxxxxa,b" yields ["a", "b"].
                    var cardKeys = cont[1].Id.Substring(5).Split(',');

                    return new ExtractedDeck(name, cardKeys);
                }).ToArray();
            }
            catch (Exception)
            {
                // A missing container or an entry with too few child divs ends up here.
                parseError = true;
                return null;
            }
            #endregion
        }
    }

    class ExtractedDeck
    {
        public string Name
        {
            get; set;
        }

        public string[] CardKeys
        {
            get; set;
        }

        public ExtractedDeck(string name, string[] cardkeys)
        {
            this.Name = name;
            this.CardKeys = cardkeys;
        }
    }
}
