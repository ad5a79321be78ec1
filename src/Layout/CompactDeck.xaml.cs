/*
 * Shows a named deck of card names as a compact view. Setting Deck fills eight fixed image slots
 * with card icons, and DeckName shows a shortened name. AvgElixir reads and writes its label text
 * directly. The add and export buttons play a short press animation and then raise events that
 * carry a SavedDeck or the card list. SetAlreadyAdded hides the add button.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;

namespace DeckShelf.Layout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompactDeck : ContentView
    {

        private string _deckName;
        private List<string> _deck;
        private List<CachedImage> _cardImages;

        public delegate void OnAddClickedEventHandler(object sender, SavedDeck deck);
        public event OnAddClickedEventHandler OnAddClicked;

        public delegate void OnExportClickedHandler(object sender, List<string> deckCards);
        public event OnExportClickedHandler OnExportClicked;

        public string DeckName
        {
            get { return _deckName; }
            set
            {
                // The full name is kept here, so the getter and SavedDeck.Create get the
                // untruncated text. For example, a 20-character name displays as its first 16
                // characters followed by "...".
                _deckName = value;
                if (value.Length > 16)
                {
                    c_deck_name.Text = value.Substring(0,16) + "...";
                }
                else
                {
                    c_deck_name.Text = value;
                }
            }
        }

        public string AvgElixir {
            get { return c_elixir.Text; }
            set { c_elixir.Text = value; }
        }

        public List<string> Deck
        {
            get
            {
                return _deck;
            }
            set
            {
                // The list needs at least eight entries. Entries past index 7 stay in _deck but
                // are not displayed.
                _deck = value;
                c_card0.Source = CardUtils.FindCardByName(_deck[0]).Icon.Source;
                c_card1.Source = CardUtils.FindCardByName(_deck[1]).Icon.Source;
                c_card2.Source = CardUtils.FindCardByName(_deck[2]).Icon.Source;
                c_card3.Source = CardUtils.FindCardByName(_deck[3]).Icon.Source;
                c_card4.Source = CardUtils.FindCardByName(_deck[4]).Icon.Source;
                c_card5.Source = CardUtils.FindCardByName(_deck[5]).Icon.Source;
                c_card6.Source = CardUtils.FindCardByName(_deck[6]).Icon.Source;
                c_card7.Source = CardUtils.FindCardByName(_deck[7]).Icon.Source;
            }
        }

        public List<CachedImage> CardImages
        {
            get
            {
                return _cardImages;
            }
            set
            {
                _cardImages = value;
            }
        }

        public CompactDeck()
        {
            InitializeComponent();

        }

        async void OnAddPressed(object sender, EventArgs e)
        {
            View btn = (View)sender;
            // The button shrinks to 95% and back, 20 ms each way, and the event is raised only
            // after both steps finish.
            await btn.ScaleTo(0.95, 20);
            await btn.ScaleTo(1, 20);
            // The SavedDeck is built from the full stored name and the current card list.
            OnAddClicked(this, SavedDeck.Create(this.DeckName, this.Deck));
        }

        async void OnExportPressed(object sender, EventArgs e)
        {
            View btn = (View)sender;
            await btn.ScaleTo(0.95, 20);
            await btn.ScaleTo(1, 20);
            OnExportClicked(this, this.Deck);
        }

        public void SetAlreadyAdded()
        {
            btn_add.IsVisible = false;
        }
    }
}
