/*
 * Checks that URLUtils turns a list of card names into a link of card ids and back, and that
 * Localization.Get falls back to the key when there is no text. Every test gets the eight cards
 * from TestData through the constructor, so the lookups do not need the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeckShelf.Extensions;
using DeckShelf.Resources;
using Xunit;

namespace DeckShelf.Tests
{
    public class UrlAndLocalizationTests
    {
        const string Link = "https://link.clashroyale.com/deck/en?deck=26000021;26000014;28000000;26000030;26000010;27000000;28000011;26000038";

        public UrlAndLocalizationTests()
        {
            TestData.LoadCards();
        }

        [Fact]
        public void ShareUrlListsCardIds()
        {
            var deck = new List<string> { "Hog Rider", "Musketeer", "Fireball", "Ice Spirit", "Skeletons", "Cannon", "The Log", "Ice Golem" };

            // The share URL puts a ';' after every id, including the last, so the expected value
            // is Link plus one ';'.
            Assert.Equal(Link + ";", URLUtils.BuildDeckUrl(deck, UrlType.ShareURL));
            Assert.StartsWith("clashroyale://copyDeck?deck=26000021;", URLUtils.BuildDeckUrl(deck, UrlType.GameURL));
        }

        [Fact]
        public async Task SharedLinkImportsBack()
        {
            // Starting with Ice Golem, unlike Link, shows that the round trip keeps the deck's own
            // order.
            var deck = new List<string> { "Ice Golem", "Hog Rider", "Musketeer", "Fireball", "Ice Spirit", "Skeletons", "Cannon", "The Log" };

            Assert.Equal(deck, await URLUtils.GetDeckFromUrl(URLUtils.BuildDeckUrl(deck, UrlType.ShareURL)));
        }

        [Fact]
        public async Task DeckLinkGivesCardNames()
        {
            var deck = await URLUtils.GetDeckFromUrl(Link);

            Assert.Equal(new[] { "Hog Rider", "Musketeer", "Fireball", "Ice Spirit", "Skeletons", "Cannon", "The Log", "Ice Golem" }, deck);
        }

        /// <summary>
        /// The cases are an unknown id, only seven ids, and text that is not a link; each must give
        /// null.
        /// </summary>
        [Theory]
        [InlineData("https://link.clashroyale.com/deck/en?deck=26000021;26000014;28000000;26000030;26000010;27000000;28000011;26999999")]
        [InlineData("https://link.clashroyale.com/deck/en?deck=26000021;26000014;28000000;26000030;26000010;27000000;28000011")]
        [InlineData("not a link")]
        public async Task BadDeckLinkGivesNull(string link)
        {
            Assert.Null(await URLUtils.GetDeckFromUrl(link));
        }

        [Fact]
        public void LocalizationGivesTextOrKey()
        {
            Assert.Equal("OK", Localization.Get("ok"));
            // A missing key comes back unchanged, as "no_such_key" does here.
            Assert.Equal("no_such_key", Localization.Get("no_such_key"));
        }
    }
}
