/*
 * Hosts the app's tabs. Each time the page appears it runs the startup sequence: localize the tab
 * titles, give the saved and popular pages a reference back to this page, load cards, load saved
 * decks, import a deck from a pending URL, then rebuild the saved decks view. The saved view is
 * rebuilt last so it can show a deck imported in the same pass.
 */
using Acr.UserDialogs;
using DeckShelf.Extensions;
using DeckShelf.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DeckShelf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {

        public DeckPage DeckPage => deckPage;
        public SavedDecks SavedDecks => savedDecksPage;

        internal string IntentDeckCards;
        internal string IntentDeckName;
        internal List<SavedDeck> Decks = new List<SavedDeck>();
        internal string sortString;
        internal bool FirstInterstitial = true;
        internal int activeDeckNum = -1;

        public MainPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {

            // Selects the tab at index 1 each time this runs, before any loading starts.
            CurrentPage = Children[1];

            // Init must run before the Get calls that set the tab titles.
            Localization.Init();
            deckPage.Title = Localization.Get("build_page");
            savedDecksPage.Title = Localization.Get("saved_page");
            popularDecksPage.Title = Localization.Get("popular_page");

            savedDecksPage.parent = this;
            popularDecksPage.parent = this;

            await CardUtils.GetCards();
            // GetCards leaves an empty list after a failed fetch, so the count check is what
            // detects that failure here.
            if (CardUtils.Cards == null || CardUtils.Cards.Count == 0)
            {
                await DisplayAlert(Localization.Get("error_fetch_cards_title"), Localization.Get("error_fetch_cards_unknown"), Localization.Get("ok"));
            }

            await DeckUtils.LoadDecks();

            if (DeckUtils.ImportedDeckURL != null)
            {
                var deckString = await URLUtils.GetDeckFromUrl(DeckUtils.ImportedDeckURL);
                if (deckString == null)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(Localization.Get("error_importing_deck")) { Duration = TimeSpan.FromSeconds(10) });
                }
                else
                {
                    var importedDeck = SavedDeck.Create(
                    Localization.Get("imported_deck"),
                    deckString);

                    // A non-negative index means an equal deck is already saved, so the import is
                    // dropped rather than duplicated.
                    if (DeckUtils.IndexOfDeck(importedDeck) >= 0)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(Localization.Get("deck_already_exists")) { Duration = TimeSpan.FromSeconds(10) });
                    }
                    else
                    {
                        DeckUtils.Decks.Add(importedDeck);
                        DeckUtils.SaveDecks();
                        UserDialogs.Instance.Toast(new ToastConfig(Localization.Get("deck_added")));
                    }
                    // The pending URL is cleared only in this branch; when the download returns
                    // null it stays set and is tried again on the next appearance.
                    DeckUtils.ImportedDeckURL = null;
                }
            }
            await savedDecksPage.GenerateSavedDecksPage();
        }

        internal void NavigateToEditDeck()
        {
            CurrentPage = Children[2];
        }
    }
}
