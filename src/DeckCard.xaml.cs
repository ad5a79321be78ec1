/*
 * A Xamarin.Forms card view that shows one saved deck (its name, average elixir cost and eight
 * card icons) and passes its button taps on to listeners as events. Assigning DeckObject fills
 * DeckName, Deck and AvgElixir, which write straight into the XAML controls, so those controls
 * must already exist from InitializeComponent. Each button handler plays a brief
 * shrink-and-restore animation and then raises its event. Edit, delete and share pass a new
 * SavedDeck built from the current name and cards, export passes the card list, and category
 * passes the deck's index.
 */
using DeckShelf.Extensions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DeckShelf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckCard : ContentView
    {
        public delegate void OnEditClickedHandler(object sender, SavedDeck deck);
        public delegate void OnDeleteClickedHandler(object sender, SavedDeck deck);
        public delegate void OnShareClickedHandler(object sender, SavedDeck deck, string AvgElixir);
        public delegate void OnExportClickedHandler(object sender, List<string> deckCards);
        public delegate void OnCategoryClickedHandler(int index);

        public event OnEditClickedHandler OnEditClicked;
        public event OnDeleteClickedHandler OnDeleteClicked;
        public event OnShareClickedHandler OnShareClicked;
        public event OnExportClickedHandler OnExportClicked;
        public event OnCategoryClickedHandler OnCategoryChangeClicked;

        private SavedDeck _deckObject;
        private string _deckName;
        private List<string> _deck;

        public SavedDeck DeckObject
        {
            get => _deckObject;
            set
            {
                _deckObject = value;
                DeckName = _deckObject.Item1;
                Deck = _deckObject.Item2;
                // Formats with one decimal using the invariant culture, so the separator is always
                // a dot whatever the device locale; an average of 3.74 displays as "3.7".
                AvgElixir = _deckObject.Item2.GetAverageElixirCost().ToString("0.0", CultureInfo.InvariantCulture);
            }
        }

        public string DeckName
        {
            get => _deckName;
            set
            {
                _deckName = value;

                // Only the label is shortened: a 20-character name shows its first 17 characters
                // plus "...", while _deckName keeps the full text for the events.
                if (value.Length > 17)
                {
                    c_deck_name.Text = value.Substring(0, 17) + "...";
                }
                else
                {
                    c_deck_name.Text = value;
                }
            }
        }
        public string AvgElixir
        {
            // No backing field: the getter reads the label text back, so the share event receives
            // exactly the displayed string.
            get => c_elixir.Text;
            set
            {
                c_elixir.Text = value;
            }
        }
        public List<string> Deck
        {
            get => _deck;
            set
            {
                _deck = value;
                // Reads indices 0 through 7, so the list needs at least eight names; a shorter
                // list throws ArgumentOutOfRangeException and entries past the eighth are ignored.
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

        public DeckCard()
        {
            InitializeComponent();
        }

        private async void B_edit_Clicked(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            // The two 20 ms scale steps are awaited, so listeners run only after the roughly 40 ms
            // tap animation finishes.
            await btn.ScaleTo(.95, 20, null);
            await btn.ScaleTo(1, 20, null);

            OnEditClicked.Invoke(this, SavedDeck.Create(DeckName, Deck));
        }

        private async void B_delete_Clicked(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            await btn.ScaleTo(.95, 20, null);
            await btn.ScaleTo(1, 20, null);

            OnDeleteClicked.Invoke(this, SavedDeck.Create(DeckName, Deck));
        }

        private async void B_share_Clicked(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            await btn.ScaleTo(.95, 20, null);
            await btn.ScaleTo(1, 20, null);

            OnShareClicked.Invoke(this, SavedDeck.Create(DeckName, Deck), AvgElixir);
            
        }

        private async void B_export_Clicked(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            await btn.ScaleTo(.95, 20, null);
            await btn.ScaleTo(1, 20, null);
            
            OnExportClicked.Invoke(this, Deck);

        }

        private async void B_category_Clicked(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            await btn.ScaleTo(.95, 20, null);
            await btn.ScaleTo(1, 20, null);
            
            // Passes the deck's index rather than the deck object, unlike the other events.
            OnCategoryChangeClicked.Invoke(DeckObject.IndexOfDeck());

        }

        #region Button Press
        private void ButtonPressed(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            // Not awaited, since the tap only needs to start shrinking; ButtonReleased returns the
            // view to full size.
            btn.ScaleTo(0.95, 20);
        }

        private void ButtonReleased(object sender, EventArgs e)
        {
            View btn = ((View)sender);
            btn.ScaleTo(1, 20);
        }
        #endregion
    }
}
