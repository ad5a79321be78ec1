/*
 * Holds the shared deck list, the active deck index and any pending imported deck link as static
 * state, and persists them as decks.json and activeDeck.txt in LocalApplicationData. LoadDecks has
 * to finish before any query here runs, because the queries read Decks directly. A missing or
 * unreadable deck file is replaced by a list with one empty deck, and the active index is reset to
 * 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DeckShelf.Resources;
using Xamarin.Forms;

namespace DeckShelf.Extensions
{
    internal static class DeckUtils
    {
        /// <summary>
        /// Stays null until LoadDecks has assigned it.
        /// </summary>
        internal static List<SavedDeck> Decks { get; set; }
        internal static int ActiveDeckIndex { get; set; }
        internal static string ImportedDeckURL { get; set; }
        /// <summary>
        /// FileMode.Create truncates both files, so each save fully replaces the previous one. The
        /// index is written as decimal text, which is the form GetActiveDeckIndex parses.
        /// </summary>
        internal static void SaveDecks()
        {
            var json = JsonConvert.SerializeObject(Decks);
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            using (var file = File.Open(Path.Combine(folder, "decks.json"), FileMode.Create, FileAccess.Write))
            using (var writer = new StreamWriter(file))
                writer.Write(json);

            using (var file = File.Open(Path.Combine(folder, "activeDeck.txt"), FileMode.Create, FileAccess.Write))
            using (var writer = new StreamWriter(file))
                writer.Write(ActiveDeckIndex);
        }

        /// <summary>
        /// Deletes only decks.json. The next LoadDecks then takes the missing-file path, which also
        /// deletes activeDeck.txt and resets the index.
        /// </summary>
        internal static void ResetDecks()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            File.Delete(Path.Combine(folder, "decks.json"));
        }

        /// <summary>
        /// Runs on a thread-pool thread. It reads the active index first, then the deck list, and
        /// either branch below may overwrite that index.
        /// </summary>
        internal async static Task LoadDecks()
        {
            await Task.Run(() =>
            {
                ActiveDeckIndex = GetActiveDeckIndex();

                var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var filePath = Path.Combine(folder, "decks.json");

                try
                {
                    var json = File.ReadAllText(filePath);

                    try
                    {
                        // JSON text "null" deserializes to a null list, and throwing here sends it
                        // to the same recovery as malformed JSON.
                        Decks = JsonConvert.DeserializeObject<List<SavedDeck>>(json) ?? throw new JsonSerializationException("The deck file holds no list.");
                        SanitizeDeckList();
                    }

                    catch (JsonException)
                    {
                        // The saved index could point past the single new deck, so the file is
                        // removed and the index reset to 0.
                        File.Delete(Path.Combine(folder, "activeDeck.txt"));
                        ActiveDeckIndex = 0;

                        var newData = new List<SavedDeck>();
                        newData.Add(SavedDeck.Empty);

                        var newJson = JsonConvert.SerializeObject(newData);

                        using (var file = File.Open(filePath, FileMode.Create, FileAccess.Write))
                        using (var writer = new StreamWriter(file))
                            writer.Write(newJson);

                        Decks = newData;
                    }
                }

                catch (FileNotFoundException)
                {
                    File.Delete(Path.Combine(folder, "activeDeck.txt"));
                    ActiveDeckIndex = 0;

                    var newData = new List<SavedDeck>();

                    newData.Add(SavedDeck.Empty);

                    var newJson = JsonConvert.SerializeObject(newData);

                    using (var file = File.Open(filePath, FileMode.Create, FileAccess.Write))
                    using (var writer = new StreamWriter(file))
                        writer.Write(newJson);

                    Decks = newData;
                }
            });
        }

        /// <summary>
        /// Older saves lack CreationDate, which then loads unset (DateTime.MinValue); it is filled
        /// from the DateCreated text, read in en-US format.
        /// </summary>
        private static void SanitizeDeckList()
        {
            for (int i = 0; i < Decks.Count; i++)
            {
                if (Decks[i].CreationDate == default(DateTime))
                    Decks[i].CreationDate = DateTime.Parse(Decks[i].DateCreated, new System.Globalization.CultureInfo("en-US"));
            }
        }

        internal static int GetActiveDeckIndex()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var filePath = Path.Combine(folder, "activeDeck.txt");

            try
            {
                // A missing file, or text that is not a number, gives 0.
                var index = File.ReadAllText(filePath);
                return int.Parse(index);
            }
            catch (FileNotFoundException)
            {
                return 0;
            }
            catch (FormatException)
            {
                return 0;
            }
        }

        /// <summary>
        /// "Empty" entries count with Card.Empty's cost and "Error" entries are left out. For
        /// example, costs 3,3,4,4,4,5,2,2 average 27/8 = 3.375, which rounds to 3.4. If every entry
        /// is "Error", Average gets an empty sequence and throws InvalidOperationException.
        /// </summary>
        internal static float GetAverageElixirCost(this List<string> deck)
        {
            var cards = new List<Card>();

            foreach (var card in deck)
            {
                if (card == "Empty")
                    cards.Add(Card.Empty);

                else if (card == "Error")
                    continue;

                else
                    cards.Add(CardUtils.FindCardByName(card));
            }

            return (float)Math.Round(cards.Select(card => card.elixir).Average(), 1);
        }

        /// <summary>
        /// Matches on the deck name and the same cards in the same order, and returns the first
        /// match or -1.
        /// </summary>
        internal static int IndexOfDeck(this SavedDeck deck)
        {
            return Decks.FindIndex(x => x.Item1 == deck.Item1 && x.Item2.SequenceEqual(deck.Item2));
        }

        /// <summary>
        /// Years before 2019 count as 2019, which includes unset dates in year 1. For example,
        /// decks from 2018 and 2020 give (2019, 2020). An empty Decks makes Min throw.
        /// </summary>
        internal static Tuple<int, int> GetDateInterval()
        {
            return new Tuple<int, int>(
                Decks.Min(x => x.CreationDate.Year < 2019 ? 2019 : x.CreationDate.Year),
                Decks.Max(x => x.CreationDate.Year < 2019 ? 2019 : x.CreationDate.Year));
        }

        /// <summary>
        /// Item1 is the month (1–12) and Item2 the year, the same order MonthPicker.GetMonthYear
        /// returns. The stored year is compared as it is, without the 2019 floor.
        /// </summary>
        internal static List<SavedDeck> GetDecksWithDate(Tuple<int, int> datePair)
        {
            var monthDecks = Decks.Where(x => x.CreationDate.Month == datePair.Item1 && x.CreationDate.Year == datePair.Item2).ToList();
            return monthDecks;
        }

        /// <summary>
        /// Compares with ordinal, case-sensitive equality, so a null category matches only decks
        /// whose Category is null.
        /// </summary>
        internal static List<SavedDeck> GetDecksWithCategory(string category)
        {
            return Decks.Where(x => x.Category == category).ToList();
        }

        /// <summary>
        /// Matches case-insensitively on the deck name or on any of the first eight card names.
        /// Each deck's Item2 needs at least eight entries, or the indexer throws.
        /// </summary>
        internal static List<SavedDeck> GetDecksWithName(string text)
        {
            var decksWithMatch = Decks.Where(x =>
            {
                var match = x.Item1.Contains(text, StringComparison.InvariantCultureIgnoreCase);
                if (!match)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (x.Item2[i].Contains(text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            match = true;
                            break;
                        }
                    }
                }

                return match;

            }).ToList();

            return decksWithMatch;
        }

        internal static List<string> GetCategories()
        {
            var categories = Decks.Select(x => x.Category).Where(x => x != null).Distinct().ToList();
            return categories;
        }
    }
}
