/*
 * Shared setup for tests: one method gives a test a fresh, empty app data folder, and the other
 * fills CardUtils.Cards with a fixed list of eight cards so that lookups work without the service.
 */
using System;
using System.Collections.Generic;

namespace DeckShelf.Tests
{
    static class TestData
    {
        /// <summary>
        /// Stays null until UseNewAppFolder runs.
        /// </summary>
        public static string AppFolder { get; private set; }

        /// <summary>
        /// Points LocalApplicationData at a new empty folder, as a newly installed app has.
        /// </summary>
        public static void UseNewAppFolder()
        {
            // On Unix-like systems .NET resolves LocalApplicationData from XDG_DATA_HOME, so this
            // must be set before GetFolderPath is called.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Phone.NewFolder());
            // The Create option makes the folder if it does not exist yet.
            AppFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        }

        public static void LoadCards()
        {
            // Replaces any loaded list; the ids are the same as in the share link that
            // UrlAndLocalizationTests uses, and in the same order.
            CardUtils.Cards = new List<Card>
            {
                new Card { key = "hog-rider", name = "Hog Rider", id = "26000021", elixir = 4, Rarity = CardRarity.Rare },
                new Card { key = "musketeer", name = "Musketeer", id = "26000014", elixir = 4, Rarity = CardRarity.Rare },
                new Card { key = "fireball", name = "Fireball", id = "28000000", elixir = 4, Rarity = CardRarity.Rare },
                new Card { key = "ice-spirit", name = "Ice Spirit", id = "26000030", elixir = 1, Rarity = CardRarity.Common },
                new Card { key = "skeletons", name = "Skeletons", id = "26000010", elixir = 1, Rarity = CardRarity.Common },
                new Card { key = "cannon", name = "Cannon", id = "27000000", elixir = 3, Rarity = CardRarity.Common },
                new Card { key = "the-log", name = "The Log", id = "28000011", elixir = 2, Rarity = CardRarity.Legendary },
                new Card { key = "ice-golem", name = "Ice Golem", id = "26000038", elixir = 2, Rarity = CardRarity.Rare },
            };
        }
    }
}
