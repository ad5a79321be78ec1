/*
 * Holds a deck's Item1 text, card list, creation time and category, and offers two ways to build
 * one: an eight-slot placeholder deck or a deck from given cards.
 */
using System;
using System.Collections.Generic;

namespace DeckShelf
{
    public class SavedDeck
    {
        public string Item1;

        public List<string> Item2;
        
        public DateTime CreationDate;

        /// <summary>
        /// Date text written by older saves in place of CreationDate.
        /// </summary>
        public string DateCreated;

        public string Category;

        /// <summary>
        /// Each read builds a new instance with its own list of eight "Empty" entries and the
        /// current time, so changing one result leaves later reads unaffected.
        /// </summary>
        public static SavedDeck Empty
        {
            get 
            {
                List<string> defaultList = new List<string>();

                for (int i = 0; i < 8; i++)
                {
                    defaultList.Add("Empty");
                }

                return new SavedDeck()
                {
                    Item1 = "My deck",
                    Item2 = defaultList,
                    CreationDate = DateTime.Now,
                    Category = null
                };
            }
        }

        public static SavedDeck Create(string name, List<string> cards)
        {
            // Item2 holds the caller's list itself, not a copy, so later edits to cards show in
            // the deck.
            return new SavedDeck()
            {
                Item1 = name,
                Item2 = cards,
                CreationDate = DateTime.Now,
                Category = null
            };
        }    
    }
}
