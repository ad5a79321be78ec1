/*
 * Turns a list of card names into a share link or an in-game copy link, and parses share links
 * back into eight card names. Both directions go through CardUtils lookups, and parsing makes sure
 * the card table is loaded first. Parsing returns null for any input it rejects, so callers get
 * either a full eight-card deck or null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace DeckShelf.Extensions
{
    internal static class URLUtils
    {
        static string lang_pre = "en";
        static string shareURL_endpoint = $"https://link.clashroyale.com/deck/{lang_pre}";
        static string gameURL_endpoint = "clashroyale://copyDeck";
        static string deck_parameter = "?deck=";

        const int TroopId = 26;
        const int BuildingId = 27;
        const int SpellId = 28;

        /// <summary>
        /// Each card name maps to its id followed by ';', for example ids 1 and 2 give
        /// "?deck=1;2;". The share endpoint carries the "en" language segment.
        /// </summary>
        public static string BuildDeckUrl(List<string> deck, UrlType urltype)
        {
            string deckUrl = deck_parameter;

            foreach (var item in deck)
            {
                var card = CardUtils.FindCardByName(item);
                deckUrl += $"{card.id};";
            }

            return (urltype == UrlType.ShareURL) ? shareURL_endpoint + deckUrl : gameURL_endpoint + deckUrl;
        }

        /// <summary>
        /// Returns null for an unparsable URL, a missing deck parameter, a count other than eight,
        /// or any id that resolves to "Error".
        /// </summary>
        public async static Task<List<string>> GetDeckFromUrl(string cr_url)
        {
            if (CardUtils.Cards == null)
                await CardUtils.GetCards();

            var list = new List<string>();

            Uri uri;
            try
            {
                uri = new Uri(cr_url);
            }
            catch (Exception)
            {
                return null;
            }

            var query = uri.Query;
            // Uri.Query begins with '?', so the deck parameter is found only when it comes first
            // in the query.
            var index = query.IndexOf("?deck=");
            if (index < 0)
                return null;

            // Substring(6) skips the six characters of "?deck=", and Split('&') drops any later
            // parameters. For example, "?deck=1;2;3;4;5;6;7;8;&l=x" gives nine parts, the last one
            // empty.
            var deck = query.Substring(index).Substring(6).Split('&')[0].Split(';');
            // One trailing ';', as BuildDeckUrl writes after every id, leaves an empty ninth part,
            // which is dropped. A valid deck then has exactly eight ids.
            if (deck.Length == 9 && deck[8] == "")
                Array.Resize(ref deck, 8);
            if (deck.Length != 8)
                return null;

            foreach (var cardid in deck)
                list.Add(CardUtils.FindCardById(cardid).name);

            if (list.Count != 8)
                return null;

            // One id whose lookup yields the name "Error" rejects the whole deck.
            if (list.FindAll(x => x == "Error").Count > 0)
                return null;

            return list;
        }
    }
}
