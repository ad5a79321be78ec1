/*
 * Holds a named list of cards and computes its average elixir cost.
 */
using Acr.UserDialogs;
using DeckShelf.Extensions;
using DeckShelf.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DeckShelf
{
    public class Deck
    {
        public List<Card> Cards { get; set; }
        public int HashCode { get; set; }
        public string Name { get; set; }

        public Deck(string cardId1, string cardId2, string cardId3, string cardId4, string cardId5, string cardId6, string cardId7, string cardId8)
        {
            HashCode = GetHashCode();
        }

        public Deck()
        {

        }

        public float GetAverageElixirCost()
        {
            // Cards must be non-null and non-empty, because Average throws on an empty sequence;
            // the mean is rounded to one decimal, for example costs summing to 29 over 8 cards
            // give 3.625, returned as 3.6.
            return (float)Math.Round(Cards.Select(card => card.elixir).Average(), 1);
        }

        public static List<string> Empty
        {
            get
            {
                // Eight copies of "Empty", the name FindCardByName maps to Card.Empty.
                List<String> cards = new List<string>();
                for (int i = 0; i < 8; i++)
                {
                    cards.Add("Empty");
                }
                return cards;
            }
        }
    }



}
