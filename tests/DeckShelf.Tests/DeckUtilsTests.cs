/*
 * Checks deck saving, loading and searching against a new app folder per test, which the
 * constructor sets up and fills with the card list before each one. Saved names, cards, folders
 * and the active index must survive a load, and missing or broken deck files must fall back to one
 * empty active deck. Filters and average elixir must give the expected decks and values. All tests
 * share the static DeckUtils.Decks and ActiveDeckIndex, so parallel tests are turned off for the
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DeckShelf.Extensions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeckShelf.Tests
{
    public class DeckUtilsTests
    {
        /// <summary>
        /// Eight card names used as a full deck; each test hands its decks a copy, so this list
        /// itself never changes.
        /// </summary>
        static readonly List<string> Hog = new List<string> { "Hog Rider", "Musketeer", "Fireball", "Ice Spirit", "Skeletons", "Cannon", "The Log", "Ice Golem" };

        public DeckUtilsTests()
        {
            TestData.UseNewAppFolder();
            TestData.LoadCards();
        }

        [Fact]
        public async Task SavedDecksLoadBack()
        {
            var deck = SavedDeck.Create("Hog cycle", new List<string>(Hog));
            deck.Category = "LADDER";
            // An empty deck in slot 0 makes the active index 1, a value that a reset to 0 would
            // lose.
            DeckUtils.Decks = new List<SavedDeck> { SavedDeck.Empty, deck };
            DeckUtils.ActiveDeckIndex = 1;
            DeckUtils.SaveDecks();

            // With the static state cleared, the asserts can pass only if LoadDecks reads back
            // what SaveDecks wrote.
            DeckUtils.Decks = null;
            DeckUtils.ActiveDeckIndex = 0;
            await DeckUtils.LoadDecks();

            Assert.Equal(2, DeckUtils.Decks.Count);
            Assert.Equal("Hog cycle", DeckUtils.Decks[1].Item1);
            Assert.Equal(Hog, DeckUtils.Decks[1].Item2);
            Assert.Equal("LADDER", DeckUtils.Decks[1].Category);
            Assert.Equal(1, DeckUtils.ActiveDeckIndex);
        }

        /// <summary>
        /// Null writes no deck file, the next two give a wrong shape and cut-off JSON, and the last
        /// leaves activeDeck.txt empty. Every case expects a single empty deck at index 0 and a
        /// decks.json rewritten to hold it.
        /// </summary>
        [Theory]
        [InlineData(null, "2")]
        [InlineData("{\"Item1\": \"not a list\"}", "2")]
        [InlineData("[{\"Item1\": \"Cut", "2")]
        [InlineData("", "")]
        public async Task MissingOrWrongDeckFilesGiveOneEmptyActiveDeck(string content, string activeDeck)
        {
            if (content != null)
                File.WriteAllText(Path.Combine(TestData.AppFolder, "decks.json"), content);
            File.WriteAllText(Path.Combine(TestData.AppFolder, "activeDeck.txt"), activeDeck);

            await DeckUtils.LoadDecks();

            Assert.Equal(0, DeckUtils.ActiveDeckIndex);
            var deck = Assert.Single(DeckUtils.Decks);
            Assert.Equal(Deck.Empty, deck.Item2);
            Assert.Contains("\"Empty\"", File.ReadAllText(Path.Combine(TestData.AppFolder, "decks.json")));
        }

        [Fact]
        public async Task OlderSaveGetsItsDateFromDateCreated()
        {
            // The save has only DateCreated, written as month/day/year with a 12-hour clock, so
            // 5:30 PM must load as a CreationDate of 17:30.
            File.WriteAllText(Path.Combine(TestData.AppFolder, "decks.json"),
                "[{\"Item1\": \"Old\", \"Item2\": [\"Hog Rider\", \"Musketeer\", \"Fireball\", \"Ice Spirit\", \"Skeletons\", \"Cannon\", \"The Log\", \"Ice Golem\"], \"DateCreated\": \"3/14/2020 5:30:00 PM\"}]");

            await DeckUtils.LoadDecks();

            Assert.Equal(new DateTime(2020, 3, 14, 17, 30, 0), Assert.Single(DeckUtils.Decks).CreationDate);
            Assert.Equal(DeckUtils.Decks, DeckUtils.GetDecksWithDate(Tuple.Create(3, 2020)));
        }

        [Fact]
        public void FiltersFindDecksByNameCardDateAndFolder()
        {
            var hog = SavedDeck.Create("Hog cycle", new List<string>(Hog));
            hog.CreationDate = new DateTime(2020, 3, 14);
            hog.Category = "LADDER";
            var empty = SavedDeck.Empty;
            empty.CreationDate = new DateTime(2021, 3, 1);
            var other = SavedDeck.Create("Other", new List<string>(Hog));
            other.CreationDate = new DateTime(2020, 4, 2);
            other.Category = "FUN";
            var third = SavedDeck.Create("Third", new List<string>(Hog));
            third.Category = "LADDER";
            DeckUtils.Decks = new List<SavedDeck> { hog, empty, other, third };

            Assert.Equal(new[] { hog }, DeckUtils.GetDecksWithName("CYCLE"));
            Assert.Equal(new[] { empty }, DeckUtils.GetDecksWithName("empt"));
            // The tuple is month, then year: March 2020 keeps hog but drops other, from April
            // 2020, and empty, from March 2021.
            Assert.Equal(new[] { hog }, DeckUtils.GetDecksWithDate(Tuple.Create(3, 2020)));
            Assert.Equal(new[] { hog, third }, DeckUtils.GetDecksWithCategory("LADDER"));
            // Folders come once each, in order of first use; third's LADDER repeats hog's and adds
            // nothing.
            Assert.Equal(new[] { "LADDER", "FUN" }, DeckUtils.GetCategories());
        }

        [Fact]
        public void AverageElixirCountsEmptyAsZeroAndSkipsError()
        {
            // 4 + 4 + 0 + 1 over four slots; the Error slot is left out.
            var deck = new List<string> { "Hog Rider", "Musketeer", "Empty", "Error", "Skeletons" };

            // The sum, 9 over four slots, is 2.25, which is expected with one decimal as 2.2.
            Assert.Equal(2.2f, deck.GetAverageElixirCost());
        }
    }
}
