/*
 * Checks that CardUtils and DeckCrawler read cards and popular decks from whatever address the
 * ROYALEAPI_URL environment variable holds. The constructor takes the RoyaleApiService from the
 * "service" collection and points the variable at its Url. Two tests then repoint it at a local
 * address: one serves a page with no deck list, and the other has nothing listening, so a parse
 * failure can be told apart from no answer. The variable, CardUtils.Cards and
 * DeckCrawler.parseError are process-wide, which is why these tests share an xUnit collection and
 * so do not run in parallel with each other.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeckShelf.Services;
using Xunit;

namespace DeckShelf.Tests
{
    /// <summary>
    /// Cards and popular decks read from the web service stand-in through ROYALEAPI_URL.
    /// </summary>
    [Collection("service")]
    public class RoyaleApiTests
    {
        readonly RoyaleApiService service;

        public RoyaleApiTests(RoyaleApiService service)
        {
            this.service = service;
            // xUnit builds a new instance for each test, so every test starts with the variable
            // pointing at the service, even after an earlier test repointed it.
            Environment.SetEnvironmentVariable("ROYALEAPI_URL", service.Url);
        }

        [Fact]
        public async Task CardsComeFromTheService()
        {
            // The platform start sets up Xamarin.Forms before the app loads cards.
            Xamarin.Forms.Forms.Init(null, null);
            // Clears any list left by another test, such as the eight cards TestData.LoadCards
            // sets, so the asserts below check what GetCards loads.
            CardUtils.Cards = null;

            await CardUtils.GetCards();

            // The count must be well above the eight test cards to show the list came from the
            // service.
            Assert.True(CardUtils.Cards.Count >= 40);
            var log = CardUtils.FindCardByName("The Log");
            // The tuple compares key, id, elixir and rarity in one assert.
            Assert.Equal(("the-log", "28000011", 2, CardRarity.Legendary), (log.key, log.id, log.elixir, log.Rarity));
            Assert.Equal(CardRarity.Epic, CardUtils.FindCardByKey("golem").Rarity);
            Assert.Equal(CardRarity.Rare, CardUtils.FindCardById("26000021").Rarity);
            Assert.Equal(CardRarity.Common, CardUtils.FindCardByName("Knight").Rarity);
        }

        [Fact]
        public async Task PopularDecksComeInTheServicesOrder()
        {
            var byUse = await DeckCrawler.GetPopularDecks(DeckType.Grand_Challenge);
            var byWins = await DeckCrawler.GetPopularDecks(DeckType.Grand_Challenge_WR);

            // Both deck types list the same three decks in opposite orders, so a crawler that
            // sorted them itself would fail one of the two asserts.
            Assert.Equal(new[] { "Giant Double Prince", "Log Bait", "Graveyard Freeze" }, byUse.Select(x => x.Name));
            Assert.Equal(new[] { "Graveyard Freeze", "Log Bait", "Giant Double Prince" }, byWins.Select(x => x.Name));
            Assert.Equal(new[] { "giant", "prince", "dark-prince", "mega-minion", "electro-wizard", "zap", "arrows", "bandit" }, byUse[0].CardKeys);
            Assert.Equal(new[] { "Golem Witch", "Royal Giant Furnace", "Three Musketeers Ram" }, (await DeckCrawler.GetPopularDecks(DeckType.TvT)).Select(x => x.Name));
        }

        [Fact]
        public async Task PageWithoutDeckListIsAParseError()
        {
            // No service is started on this port; only the listener below answers.
            var url = $"http://127.0.0.1:{Programs.FreePort()}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Serves exactly one request with a page that has no deck list, then closes the
            // response.
            var answer = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var page = Encoding.UTF8.GetBytes("<html><body><p>Down for maintenance</p></body></html>");
                context.Response.OutputStream.Write(page);
                context.Response.Close();
            });
            // HttpListener prefixes must end with '/', but the variable is set without it, as in
            // the next test.
            Environment.SetEnvironmentVariable("ROYALEAPI_URL", url.TrimEnd('/'));

            Assert.Null(await DeckCrawler.GetPopularDecks(DeckType.Ladder));
            Assert.True(DeckCrawler.parseError);
            // Awaiting the listener task surfaces any exception thrown while it answered.
            await answer;
        }

        [Fact]
        public async Task NoAnswerIsNoParseError()
        {
            // Nothing is started on this port, so the request fails before any page can be parsed,
            // and parseError must stay false.
            Environment.SetEnvironmentVariable("ROYALEAPI_URL", $"http://127.0.0.1:{Programs.FreePort()}");

            Assert.Null(await DeckCrawler.GetPopularDecks(DeckType.Ladder));
            Assert.False(DeckCrawler.parseError);
        }
    }
}
