/*
 * Runs the whole app as a child process against the shared deck-stats service and checks what it
 * prints and what it writes to decks.json. Each test opens a Phone and sends commands such as tap,
 * tab, type, pick and back, along with the answers to the dialogs they open. It then reads labels
 * by name from the last screen or loads the saved deck file. Some tests seed a folder with decks
 * first. Reusing one folder across two Phones checks what survives a restart, and disposing each
 * Phone requires a clean exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeckShelf.Tests
{
    /// <summary>
    /// The app as MainActivity starts it on the stand-in phone, with the web service stand-in.
    /// </summary>
    [Collection("service")]
    public class PhoneTests
    {
        /// <summary>
        /// Eight cards in the order that importing HogLink is expected to produce, so the order
        /// matters for the import test.
        /// </summary>
        static readonly List<string> Hog = new List<string> { "Hog Rider", "Musketeer", "Cannon", "Fireball", "The Log", "Ice Spirit", "Skeletons", "Ice Golem" };
        /// <summary>
        /// A share link of eight ids, each ending in a semicolon; sharing or exporting the Hog deck
        /// must produce exactly this text.
        /// </summary>
        const string HogLink = "https://link.clashroyale.com/deck/en?deck=26000021;26000014;27000000;28000000;28000011;26000030;26000010;26000038;";

        /// <summary>
        /// Base URL of the service that the collection shares; each Phone hands it to the app
        /// through the environment.
        /// </summary>
        readonly string api;

        public PhoneTests(RoyaleApiService service)
        {
            api = service.Url;
        }

        /// <summary>
        /// Builds a deck the way it is read from decks.json, so a folder can be seeded with set
        /// names, dates and folders; the card list is copied to keep the shared lists unchanged.
        /// </summary>
        static SavedDeck Saved(string name, List<string> cards, DateTime date, string folder = null) =>
            new SavedDeck { Item1 = name, Item2 = new List<string>(cards), CreationDate = date, Category = folder };

        [Fact]
        public void NewDeckFromFloatingButtonRefusesEmptyName()
        {
            using var phone = new Phone(api);

            // An empty answer to the name prompt must only raise a toast; the second tap creates
            // the deck and moves to the build tab.
            Assert.Contains("[toast] The deck name can't be empty.", phone.Do("tap b_newDeck_floating", ""));
            phone.Do("tap b_newDeck_floating", "Cycle");

            Assert.Contains("[2 Build]", phone.Screen);
            Assert.Equal(new[] { "Cycle" }, phone.Texts("activeDeckLabel"));
            phone.Do("tab 1");
            // These tests expect the saved list sorted by name, not by save order, so Cycle comes
            // before the starting My deck.
            Assert.Equal(new[] { "Cycle", "My deck" }, phone.Texts("c_deck_name"));
            // The search ignores case: cyc finds Cycle.
            phone.Do("type t_search cyc");
            Assert.Equal(new[] { "Cycle" }, phone.Texts("c_deck_name"));
            Assert.Contains(phone.SavedDecks(), deck => deck.Item1 == "Cycle");
        }

        [Fact]
        public void PickedListCardGoesIntoTappedDeckSlot()
        {
            using var phone = new Phone(api);

            phone.Do("tab 2");
            // The card's list number is found through its image name, since the numbers follow the
            // list's order.
            phone.Do($"tap {phone.Number("/hog-rider.png")}");
            // Picking a card and then tapping a slot puts the card there; slots count from 0, so
            // deck_card3 is Item2[3].
            phone.Do("tap deck_card3");

            Assert.Contains("deck_card3 image https://royaleapi.com/static/img/cards-150/hog-rider.png", phone.Screen);
            // The card list starts after the average label, and a card placed in the deck must
            // leave that list.
            Assert.DoesNotContain("cards-150/hog-rider.png", phone.Screen.Substring(phone.Screen.IndexOf("deck_averageElixirLabel")));
            // One 4-elixir card over eight slots, with empty slots counted as zero, gives 0.5.
            Assert.Equal(new[] { "Average elixir: 0.5" }, phone.Texts("deck_averageElixirLabel"));
            phone.Do("tab 1");
            Assert.Contains("c_card3 image https://royaleapi.com/static/img/cards-150/hog-rider.png", phone.Screen);
            Assert.Equal(new[] { "0.5" }, phone.Texts("c_elixir"));
            Assert.Equal("Hog Rider", phone.SavedDecks()[0].Item2[3]);
        }

        [Fact]
        public void BackCancelsPickedCard()
        {
            using var phone = new Phone(api);

            phone.Do("tab 2");
            phone.Do($"tap {phone.Number("/hog-rider.png")}");
            // Nothing handles back on the first page, so the app closes without changing the deck.
            Assert.DoesNotContain("== ", phone.Do("back"));
            Assert.Equal(Deck.Empty, phone.SavedDecks()[0].Item2);
        }

        [Fact]
        public void BuildTabRenamesAndFilesTheDeck()
        {
            using var phone = new Phone(api);

            phone.Do("tab 2");
            // Each prompt turns down an empty answer with a toast and accepts the next answer.
            Assert.Contains("[toast] The deck name can't be empty.", phone.Do("tap btn_renameDeck", ""));
            phone.Do("tap btn_renameDeck", "Cycle");
            Assert.Equal(new[] { "Cycle" }, phone.Texts("activeDeckLabel"));
            Assert.Contains("[toast] The folder name can't be empty.", phone.Do("tap btn_changeCategory", ""));
            // The folder is stored in upper case: ladder is saved as LADDER.
            phone.Do("tap btn_changeCategory", "ladder");

            var deck = Assert.Single(phone.SavedDecks());
            Assert.Equal("Cycle", deck.Item1);
            Assert.Equal("LADDER", deck.Category);
            phone.Do("tab 1");
            Assert.Equal(new[] { "Cycle" }, phone.Texts("c_deck_name"));
        }

        [Fact]
        public void SavedDeckCardSharesAndExportsOnlyFullDecks()
        {
            // The index initializer sets slot 5 of the copy to Empty, which leaves the deck one
            // card short.
            var half = new List<string>(Hog) { [5] = "Empty" };
            using var phone = new Phone(api, folder: Phone.WithDecks(Saved("Alpha", half, DateTime.Now), Saved("Hog 2.6", Hog, DateTime.Now)));

            // The number after a command picks a deck in the name-sorted list, so 1 is Hog 2.6 and
            // 0 is Alpha.
            Assert.Contains($"[share] Check out my deck Hog 2.6, average elixir 2.6: {HogLink}", phone.Do("tap b_share 1"));
            Assert.Contains($"[open] {HogLink}", phone.Do("tap b_export 1"));
            var warned = phone.Do("tap b_share 0") + phone.Do("tap b_export 0");
            // Splitting gives one more piece than there are toasts, so the share and the export
            // must each have warned once.
            Assert.Equal(2, warned.Split("[toast] Your deck has empty slots.").Length - 1);
            Assert.DoesNotContain("[share]", warned);
            Assert.DoesNotContain("[open]", warned);
        }

        [Fact]
        public void SavedDeckCardEditsFilesAndDeletes()
        {
            string folder = Phone.WithDecks(Saved("Alpha", Hog, DateTime.Now), Saved("Hog 2.6", Hog, DateTime.Now), Saved("Yeti", Hog, DateTime.Now), Saved("Zeta", Hog, DateTime.Now));
            using (var phone = new Phone(api, folder: folder))
            {
                // The extra line answers the folder prompt for the deck at index 1, Hog 2.6.
                phone.Do("tap btn_changeCategory 1", "ladder");
                Assert.Equal("LADDER", phone.SavedDecks()[1].Category);
                // Answering n to the confirm keeps all four decks.
                Assert.Contains("[confirm] Delete deck: Do you really want to delete Alpha?", phone.Do("tap b_delete 0", "n"));
                Assert.Equal(4, phone.SavedDecks().Count);

                phone.Do("tap b_edit 1");
                Assert.Contains("[2 Build]", phone.Screen);
                Assert.Equal(new[] { "Hog 2.6" }, phone.Texts("activeDeckLabel"));
                Assert.Equal(new[] { "Average elixir: 2.6" }, phone.Texts("deck_averageElixirLabel"));

                // Decks after and before the active one are deleted; it stays the active deck.
                phone.Do("tab 1");
                // Zeta sits after the active deck and Alpha before it, so after both deletes Hog
                // 2.6 has moved from index 1 to 0 and must still be active.
                phone.Do("tap b_delete 3", "y");
                phone.Do("tap b_delete 0", "y");
                Assert.Equal(new[] { "Hog 2.6", "Yeti" }, phone.SavedDecks().Select(x => x.Item1));
                Assert.Equal(new[] { "Hog 2.6", "Yeti" }, phone.Texts("c_deck_name"));
                phone.Do("tab 2");
                Assert.Equal(new[] { "Hog 2.6" }, phone.Texts("activeDeckLabel"));
            }
            // Same folder again: after the restart Hog 2.6 must still be active, now first of the
            // two decks left.
            using (var phone = new Phone(api, folder: folder))
            {
                phone.Do("tab 2");
                Assert.Equal(new[] { "Hog 2.6" }, phone.Texts("activeDeckLabel"));
                // Deleting the active first deck shows the next one.
                phone.Do("tab 1");
                phone.Do("tap b_delete 0", "y");
                phone.Do("tab 2");
                Assert.Equal(new[] { "Yeti" }, phone.Texts("activeDeckLabel"));
            }
        }

        [Fact]
        public void SavedTabFiltersBySearchDateAndFolder()
        {
            var golem = new List<string> { "Golem", "Baby Dragon", "Mega Minion", "Lumberjack", "Tornado", "Lightning", "Zap", "Minions" };
            var bait = new List<string> { "Goblin Barrel", "Princess", "Goblin Gang", "Knight", "Inferno Tower", "Rocket", "The Log", "Ice Spirit" };
            using var phone = new Phone(api, folder: Phone.WithDecks(
                Saved("Hog 2.6", Hog, new DateTime(2020, 3, 14), "LADDER"),
                Saved("Golem", golem, new DateTime(2021, 5, 1)),
                Saved("Bait", bait, new DateTime(2020, 3, 20), "FUN")));

            // The search looks at card names as well as deck names: tornado finds Golem only
            // through its Tornado card.
            phone.Do("type t_search hog");
            Assert.Equal(new[] { "Hog 2.6" }, phone.Texts("c_deck_name"));
            phone.Do("type t_search tornado");
            Assert.Equal(new[] { "Golem" }, phone.Texts("c_deck_name"));
            // An empty search brings back all three decks, in name order.
            phone.Do("type t_search");
            Assert.Equal(new[] { "Bait", "Golem", "Hog 2.6" }, phone.Texts("c_deck_name"));

            // The answer 2 0 gives one index per picker column; the test expects March 2020 to be
            // chosen, which keeps Bait and Hog 2.6 and leaves out Golem from 2021.
            Assert.Contains("[picker] Select a date", phone.Do("tap btn_filter_date", "2 0"));
            Assert.Equal(new[] { "Bait", "Hog 2.6" }, phone.Texts("c_deck_name"));
            // A second tap, with no picker answer sent, is expected to clear the date filter.
            phone.Do("tap btn_filter_date");
            Assert.Equal(3, phone.Texts("c_deck_name").Count);

            // The folder picker lists folders in order of first use in the saved decks, so index 1
            // is FUN and keeps only Bait.
            Assert.Contains("0 LADDER, 1 FUN", phone.Do("tap btn_filter_folder", "1"));
            Assert.Equal(new[] { "Bait" }, phone.Texts("c_deck_name"));
        }

        [Fact]
        public void FolderFilterWithoutFoldersExplains()
        {
            using var phone = new Phone(api);

            // With only the starting deck, the folder filter shows an alert instead of a picker.
            Assert.Contains("[alert] Folders: You have no folders yet.", phone.Do("tap btn_filter_folder"));
        }

        [Fact]
        public void DeckLinkAtStartIsImportedOnce()
        {
            string folder;
            // The link is passed as the app's start argument; the folder is kept so the later runs
            // see the imported deck.
            using (var phone = new Phone(api, HogLink))
            {
                folder = phone.Folder;
                Assert.Contains("[toast] Deck added to your saved decks.", phone.Screen);
                Assert.Equal(new[] { "Imported deck", "My deck" }, phone.Texts("c_deck_name"));
                Assert.Equal(Hog, phone.SavedDecks()[1].Item2);
            }
            // Starting again with the same link must not add a second copy.
            using (var phone = new Phone(api, HogLink, folder))
                Assert.Contains("[toast] This deck is already in your saved decks.", phone.Screen);
            // A link with only two ids is refused, and the count stays at two.
            using (var phone = new Phone(api, "https://link.clashroyale.com/deck/en?deck=26000021;26000014", folder))
            {
                Assert.Contains("[toast] This deck link can't be imported.", phone.Screen);
                Assert.Equal(2, phone.SavedDecks().Count);
            }
        }

        [Fact]
        public void SavedDecksLoadWhenCardsCannotBeFetched()
        {
            // A free port with nothing listening makes the card fetch fail; saved decks must still
            // be listed, with error images in their slots.
            using var phone = new Phone($"http://127.0.0.1:{Programs.FreePort()}", folder: Phone.WithDecks(Saved("Hog 2.6", Hog, DateTime.Now)));

            Assert.Contains("[alert] No cards: The card list could not be loaded.", phone.Screen);
            Assert.Equal(new[] { "Hog 2.6" }, phone.Texts("c_deck_name"));
            Assert.Contains("c_card0 image card_socket_error.png", phone.Screen);
        }

        [Fact]
        public void PopularTabListsAddsAndExportsDecks()
        {
            using var phone = new Phone(api);

            phone.Do("tab 0");
            // Choosing item 2 of the battle picker must load these three decks from the service.
            phone.Do("pick t_battlePicker 2");
            Assert.Equal(new[] { "Hog 2.6", "Golem Beatdown", "X-Bow Cycle" }, phone.Texts("c_deck_name"));
            // Averages show one decimal, even for a whole number such as 3.0.
            Assert.Equal(new[] { "2.6", "4.1", "3.0" }, phone.Texts("c_elixir"));
            Assert.Contains("c_card0 image https://royaleapi.com/static/img/cards-150/hog-rider.png", phone.Screen);
            Assert.Contains($"[open] {HogLink}", phone.Do($"tap {phone.Number("btn_exportDeck_new.png")}"));

            // Adds the first deck, then moves the picker away and back before adding it again;
            // only one copy may be saved.
            phone.Do("tap btn_add 0");
            phone.Do("pick t_battlePicker 0");
            phone.Do("pick t_battlePicker 2");
            phone.Do("tap btn_add 0");

            Assert.Equal(new[] { "My deck", "Hog 2.6" }, phone.SavedDecks().Select(x => x.Item1));
            Assert.Equal(Hog, phone.SavedDecks()[1].Item2);
            phone.Do("tab 1");
            Assert.Equal(new[] { "Hog 2.6", "My deck" }, phone.Texts("c_deck_name"));
        }

        [Fact]
        public void SettingsSheetReordersCardList()
        {
            // The expected orders are built from the constants.json next to the service program,
            // which is the card list the service answers with.
            var constants = Path.Combine(Path.GetDirectoryName(Programs.PathOf("RoyaleApi")), "constants.json");
            var cards = JObject.Parse(File.ReadAllText(constants))["cards"].ToList();
            var rarities = new List<string> { "Common", "Rare", "Epic", "Legendary" };
            var byName = cards.OrderBy(x => (string)x["name"], StringComparer.CurrentCulture);
            // OrderBy is a stable sort, so ties keep the order before them: elixir ties stay in
            // name order, and rarity ties stay in elixir and then name order.
            var byElixir = byName.OrderBy(x => (int)x["elixir"]);
            var byRarity = byElixir.OrderBy(x => rarities.IndexOf((string)x["rarity"]));
            using var phone = new Phone(api);

            phone.Do("tab 2");
            // The card list starts sorted by elixir.
            Assert.Equal(byElixir.Select(x => (string)x["key"]), ListOrder(phone.Screen));
            // Each entry is the answer sent to the settings sheet, the name it reports and the
            // order expected; the last entry brings the list back to Elixir.
            var options = new[] { (0, "Rarity", byRarity), (2, "Name", byName), (1, "Elixir", byElixir) };
            var inForce = "Elixir";
            foreach (var (option, mode, order) in options)
            {
                phone.Do("tab 1");
                var sheet = phone.Do("tap btn_settings", option.ToString());
                // The sheet names the order in force before this choice, which inForce tracks.
                Assert.Contains($"The card list is sorted by {inForce}. Sort it by:", sheet);
                Assert.Contains($"[toast] The card list is now sorted by {mode}.", sheet);
                phone.Do("tab 2");
                Assert.Equal(order.Select(x => (string)x["key"]), ListOrder(phone.Screen));
                inForce = mode;
            }
        }

        /// <summary>
        /// Card keys in screen order, taken from the image names after the average label, where the
        /// card list begins.
        /// </summary>
        static IEnumerable<string> ListOrder(string screen) =>
            Regex.Matches(screen.Substring(screen.IndexOf("deck_averageElixirLabel")), @"cards-150/(.*)\.png").Select(x => x.Groups[1].Value);
    }
}
