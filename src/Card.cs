/*
 * Holds one card's data, filled from JSON fields (key, name, rarity, elixir, ids), plus display
 * state set later: a cached icon image, that image's Guid and a parsed rarity enum. Two static
 * properties build placeholder cards whose key and id are "empty" or "error", which the lookup
 * helpers return for blank slots and failed lookups.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace DeckShelf
{
    public class Card
    {
        public String key;
        public String name, type, rarity, arena, description, id;
        public int elixir;
        public string Order { get; set; }
        public CachedImage Icon { get; set; }
        public bool Visible { get; set; }
        public CardRarity Rarity { get; set; }
        public Guid IconId { get; set; }
        /// <summary>
        /// Builds a fresh Card and CachedImage on every access, so two reads give different IconId
        /// values; neither placeholder is in CardUtils.Cards, so FindCardByIconId maps their icon
        /// ids to Card.Error.
        /// </summary>
        public static Card Empty
        {
            get
            {
                var image = new CachedImage()
                {
                    Source = "card_socket.png",
                    Margin = new Thickness(0.5),
                    FadeAnimationForCachedImages = true,
                    FadeAnimationEnabled = true,
                    Aspect = Aspect.AspectFit,
                    CacheDuration = TimeSpan.FromDays(30),
                    LoadingPlaceholder = "card_socket_loading.png",
                    ErrorPlaceholder = "card_socket_error.png",
                    DownsampleHeight = 150
                };
                return new Card
                {
                    key = "empty",
                    id = "empty",
                    elixir = 0,
                    name = "Empty",
                    Icon = image,
                    IconId = image.Id
                };
            }
        }
        /// <summary>
        /// Built the same way as Empty but with the error socket image as the source; IsError tests
        /// the "error" key, not the reference, because each access yields a new object.
        /// </summary>
        public static Card Error
        {
            get
            {
                var image = new CachedImage()
                {
                    Source = "card_socket_error.png",
                    Margin = new Thickness(0.5),
                    FadeAnimationForCachedImages = true,
                    FadeAnimationEnabled = true,
                    Aspect = Aspect.AspectFit,
                    CacheDuration = TimeSpan.FromDays(30),
                    LoadingPlaceholder = "card_socket_loading.png",
                    ErrorPlaceholder = "card_socket_error.png",
                    DownsampleHeight = 150
                };
                return new Card
                {
                    key = "error",
                    id = "error",
                    elixir = 0,
                    name = "Error",
                    Icon = image,
                    IconId = image.Id
                };
            }
        }
    }
}
