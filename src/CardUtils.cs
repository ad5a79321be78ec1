/*
 * Loads the card catalogue once and answers lookups against it. GetCards calls FetchCards when no
 * JSON is held, deserializes the cards array and gives each card a remote icon image and a Rarity
 * value. The result stays in the static Cards list that the Find methods search, so GetCards must
 * finish before any lookup. A failed fetch leaves a status in WebStatus and an empty list in
 * Cards.
 */
using System;
using Xamarin.Forms;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;
using FFImageLoading.Forms;
using Acr.UserDialogs;

namespace DeckShelf
{

    static class CardUtils
    {
        /// <summary>
        /// Stays "?" until a fetch fails, and a later success does not reset it, so it records the
        /// last failure rather than the current state.
        /// </summary>
        internal static string WebStatus = "?";
        /// <summary>
        /// Each icon URL is this prefix plus the card key plus ".png"; FindCardByIcon rebuilds the
        /// same string to match icons back to cards.
        /// </summary>
        private const string CardImageHost = "https://royaleapi.com/static/img/cards-150/";

        internal static List<Card> Cards;
        internal static Dictionary<string, string> NameKeyCards;

        /// <summary>
        /// Raw response body; once it is set, GetCards skips the network call.
        /// </summary>
        private static string cardJSON;

        /// <summary>
        /// The sentinel names "Empty" and "Error" are checked first, so placeholder slots resolve
        /// without touching Cards; any other name with no match yields Card.Error.
        /// </summary>
        internal static Card FindCardByName(string cardname)
        {
            if (cardname == "Empty")
            {
                return Card.Empty;
            }
            else if (cardname == "Error")
            {
                return Card.Error;
            }
            Card result = Cards.Find(x => x.name == cardname);
            if (result != null)
            {
                return result;
            }
            else
            {
                return Card.Error;
            }
        }

        internal static Card FindCardByKey(string cardkey)
        {
            if (cardkey == "empty")
            {
                return Card.Empty;
            }
            else if (cardkey == "error")
            {
                return Card.Error;
            }
            Card result = Cards.Find(x => x.key == cardkey);
            if (result != null)
            {
                return result;
            }
            else
            {
                return Card.Error;
            }
        }

        internal static Card FindCardById(string cardID)
        {
            Card result = Cards.Find(x => x.id == cardID);
            if (result != null)
            {
                return result;
            }
            else
            {
                return Card.Error;
            }
        }

        /// <summary>
        /// Non-URI sources, such as the file images of the placeholder cards, yield Card.Empty. For
        /// URI sources the URL is compared with CardImageHost + key + ".png", and with no match
        /// Find returns null rather than Card.Error.
        /// </summary>
        internal static Card FindCardByIcon(CachedImage icon)
        {
            if (!(icon.Source is UriImageSource))
            {
                return Card.Empty;
            }
            return Cards.Find(x => ((UriImageSource)icon.Source).Uri.OriginalString == CardImageHost + x.key + ".png");
        }


        internal static Card FindCardByIconId(System.Guid iconid)
        {
            Card result = Cards.Find(x => x.IconId == iconid);
            if (result != null)
            {
                return result;
            }
            else
            {
                return Card.Error;
            }
        }

        /// <summary>
        /// Builds the map in a local dictionary and assigns it only when complete; when two cards
        /// share a name, the later card's key wins.
        /// </summary>
        internal static void BuildNameKeyCardDictionary()
        {
            var dict = new Dictionary<string, string>();
            foreach (Card card in Cards)
            {
                dict[card.name] = card.key;
            }
            NameKeyCards = dict;
        }

        internal static bool IsEmpty(this Card c) { return c.key == "empty"; }
        internal static bool IsError(this Card c) { return c.key == "error"; }

        /// <summary>
        /// A non-null Cards, even the empty list left by a failed fetch, ends the method at once,
        /// so a failure is not retried on later calls.
        /// </summary>
        internal static async Task GetCards()
        {
            if (Cards != null)
            {
                return;
            }
            if (cardJSON == null)
            {
                await FetchCards();
            }
            if (cardJSON != null)
            {
                Cards = JsonConvert.DeserializeObject<ConstantsRequest>(cardJSON).cards;
                foreach (var card in Cards)
                {

                    var image = new CachedImage()
                    {
                        Margin = new Thickness(0.5),
                        FadeAnimationForCachedImages = true,
                        FadeAnimationEnabled = true,
                        Aspect = Aspect.AspectFit,
                        CacheDuration = TimeSpan.FromDays(30),
                        LoadingPlaceholder = "card_socket_loading.png",
                        ErrorPlaceholder = "card_socket_error.png",
                        Source = new UriImageSource()
                        {
                            Uri = new Uri(CardImageHost + card.key + ".png"),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(30, 0, 0, 0)
                        },
                        DownsampleHeight = 150
                    };
                    card.Icon = image;
                    card.IconId = image.Id;

                    // A missing or unrecognised rarity string, for example null, falls back to
                    // Common.
                    switch (card.rarity)
                    {
                        case "Common":
                            card.Rarity = CardRarity.Common;
                            break;
                        case "Rare":
                            card.Rarity = CardRarity.Rare;
                            break;
                        case "Epic":
                            card.Rarity = CardRarity.Epic;
                            break;
                        case "Legendary":
                            card.Rarity = CardRarity.Legendary;
                            break;
                        default:
                            card.Rarity = CardRarity.Common;
                            break;
                    }

                }
            }
            else { Cards = new List<Card>(); }
        }

        internal static async Task FetchCards()
        {

            // The ROYALEAPI_URL environment variable, when set, replaces the default base URL; the
            // query asks only for the cards constants.
            var request = WebRequest.Create((Environment.GetEnvironmentVariable("ROYALEAPI_URL") ?? "https://api.royaleapi.com") + "/constants?keys=cards");
            request.ContentType = "application/json";
            request.Headers["auth"] = "YOUR_ROYALEAPI_TOKEN";
            request.Method = "GET";

            try
            {
                var response = (HttpWebResponse)await request.GetResponseAsync();
                // A non-OK status sets WebStatus and leaves cardJSON null; its body is not read.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Console.Out.WriteLine("Error fetching data. Server returned status code: {0}", response.StatusCode);
                    // Statuses of 500 and above are reported as server_error; any other non-OK
                    // status as network_error.
                    if (response.StatusCode >= HttpStatusCode.InternalServerError)
                    {
                        WebStatus = "server_error";
                    }
                    else WebStatus = "network_error";

                    cardJSON = null;
                    return;
                }

                using (var content = new StreamReader(response.GetResponseStream()))
                {
                    cardJSON = content.ReadToEnd();
                    return;
                }
            }
            catch (WebException)
            {
                // HttpWebRequest raises WebException for transport failures and for many error
                // statuses, so those cases end here as network_error.
                WebStatus = "network_error";
                cardJSON = null;
                return;
            }
        }
    }
}
