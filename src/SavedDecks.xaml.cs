/*
 * Shows the saved decks as a stack of DeckCard views, one per SavedDeck in DeckUtils.Decks, with a
 * non-card label kept as the last child. It lets the user search, filter by month or folder,
 * create, delete, rename, share and export decks. GenerateSavedDecksPage must run once, after the
 * page sits inside its MainPage, because it stores that parent, builds the cards and wires the
 * search box and pickers that later handlers use. Each filter has a flag and a list of matching
 * decks, and UpdateDeckQuery combines the active ones to show or hide cards without removing
 * views. Cards are kept in name order by ReorderDecks, and several actions are deferred into an
 * interstitial ad's ClosedAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DeckShelf.Extensions;
using DeckShelf.Resources;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DeckShelf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavedDecks : ContentPage
    {
        /// <summary>
        /// Counts every child of the stack, including the trailing label, so three deck cards give
        /// 4.
        /// </summary>
        public int DeckCardsCount { get { return decks_stackLayout.Children.Count; } }
        /// <summary>
        /// Null until GenerateSavedDecksPage assigns it; UpdateDeck and ReorderDecks do nothing
        /// while it is null.
        /// </summary>
        public MainPage parent;
        DeckPage deckPage;

        /// <summary>
        /// Guards GenerateSavedDecksPage so cards are built and handlers subscribed only once; a
        /// second pass would duplicate both.
        /// </summary>
        bool created = false;
        /// <summary>
        /// Bound as the folder picker's items; it stays null until GenerateSavedDecksPage, so
        /// RefreshCategories must not run before that.
        /// </summary>
        ObservableCollection<string> categories;

        /// <summary>
        /// Each list holds the decks matching one filter and is consulted only while the matching
        /// flag below is true.
        /// </summary>
        List<SavedDeck> filterList_search;
        List<SavedDeck> filterList_date;
        List<SavedDeck> filterList_folder;

        bool filter_search = false;
        bool filter_date = false;
        bool filter_folder = false;

        int cardIndex = 0;
        /// <summary>
        /// Positions match the SortMode values 0, 1 and 2 that OpenSettings writes, and the labels
        /// are localized once, when the page is constructed.
        /// </summary>
        List<string> sortmodes = new List<string>() { Localization.Get("sorting_by_rarity"), Localization.Get("sorting_by_elixir"), Localization.Get("sorting_by_name") };

        /// <summary>
        /// Decides whether an interstitial ad is shown on delete, export and similar actions.
        /// </summary>
        Random random = new Random();

        public SavedDecks()
        {
            filterList_search = new List<SavedDeck>();
            filterList_date = new List<SavedDeck>();
            filterList_folder = new List<SavedDeck>();

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The loading text is set only while the label is still visible; CreateDeckCards hides
            // it once the cards are in place.
            if (loadingLabel.IsVisible)
            {
                loadingLabel.Text = Localization.Get("loading_saved_decks");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page drops the search filter so cards reappear on return; the date and
            // folder filters are kept.
            ResetSearch();
        }

        /// <summary>
        /// Parent must be the MainPage whose child at index 2 is the DeckPage, or the casts throw
        /// InvalidCastException.
        /// </summary>
        public async Task GenerateSavedDecksPage()
        {
            if (!created)
            {
                parent = (MainPage)Parent;
                deckPage = (DeckPage)parent.Children[2];

                // When Decks is null the comparison is false, so no starter deck is added.
                if (DeckUtils.Decks?.Count == 0)
                {
                    // Gives a first-time user one empty deck to start from, and ActiveDeckIndex 0
                    // points at it; nothing is saved here.
                    SavedDeck newDeck = SavedDeck.Create(Localization.Get("new_deck"), Deck.Empty);
                    DeckUtils.Decks.Add(newDeck);
                    DeckUtils.ActiveDeckIndex = 0;
                }

                await CreateDeckCards();

                t_search.TextChanged += OnSearchDecks;

                picker_date.Init();
                picker_date.OkButtonClicked += OnDatePicked;

                categories = new ObservableCollection<string>();
                // Must follow the assignment above, because RefreshCategories clears and refills
                // this collection.
                RefreshCategories();
                picker_folder.ItemsSource = categories;
                picker_folder.OkButtonClicked += OnFolderPicked;

                addLabel.Text = Localization.Get("add_some_decks");
                picker_folder.HeaderText = Localization.Get("picker_header_folder");

                // Set last, so the guard only closes after every step above has succeeded.
                created = true;
            }
        }

        /// <summary>
        /// Moves the reorder onto the UI thread, since it rearranges view children.
        /// </summary>
        void OnLoadingComplete()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ReorderDecks();
            });
        }

        internal void ResetSearch()
        {
            // Setting Text raises TextChanged, so OnSearchDecks runs too; the explicit reset still
            // covers the case where the box was already empty and no event fires.
            if (t_search.Text != "")
                t_search.Text = "";

            filter_search = false;
            UpdateDeckQuery();
        }

        void OnSearchDecks(object s, TextChangedEventArgs e)
        {
            string newText = e.NewTextValue;

            // An empty box turns the search filter off, so the other filters alone decide which
            // cards show.
            if (newText == "" || newText.Length == 0 || newText == null)
            {
                filter_search = false;
            }
            else
            {
                filter_search = true;
                // The match list is replaced on every keystroke rather than narrowed from the
                // previous one.
                filterList_search = DeckUtils.GetDecksWithName(newText);
            }

            UpdateDeckQuery();
        }

        #region Event Handling
        /// <summary>
        /// Shrinks the view to 95% over 20 ms as press feedback; ButtonReleased restores full size.
        /// </summary>
        void ButtonPressed(object sender, EventArgs e)
        {
            ((View)sender).ScaleTo(0.95, 20);
        }

        void ButtonReleased(object sender, EventArgs e)
        {
            ((View)sender).ScaleTo(1, 20);
        }

        /// <summary>
        /// The bounce is awaited so the name prompt appears only after the animation ends.
        /// </summary>
        async void NewDeckClicked(object sender, EventArgs e)
        {
            View btn = (View)sender;
            await btn.ScaleTo(0.95, 20);
            await btn.ScaleTo(1, 20);

            AddNewDeck();
        }

        async void OnDateTapped(object sender, EventArgs e)
        {
            View btn = (View)sender;
            await btn.ScaleTo(0.95, 20);
            await btn.ScaleTo(1, 20);

            // The date button toggles: with the filter off it opens the picker, and the filter
            // only turns on once OnDatePicked handles OK; with the filter on it clears it and
            // restores the icon.
            if (!filter_date)
            {
                picker_date.IsOpen = true;
            }
            else
            {
                btn_filter_date.Source = "btn_date.png";
                filter_date = false;
                filterList_date.Clear();
                UpdateDeckQuery();
            }
        }

        async void OnFoldersTapped(object sender, EventArgs e)
        {
            View btn = (View)sender;
            await btn.ScaleTo(0.95, 20);
            await btn.ScaleTo(1, 20);

            if (!filter_folder)
            {
                // With no folders assigned yet, an explanation is shown instead of an empty
                // picker.
                if (categories.Count > 0)
                    picker_folder.IsOpen = true;
                else
                    await DisplayAlert(Localization.Get("folder_help_title"), Localization.Get("folder_help_message"), Localization.Get("ok"));
            }
            else
            {
                btn_filter_folder.Source = "btn_folders.png";
                filter_folder = false;
                filterList_folder.Clear();
                UpdateDeckQuery();
            }
        }

        async void OnSettingsTapped(object sender, EventArgs e)
        {
            View btn = (View)sender;
            await btn.ScaleTo(0.95, 20);
            await btn.ScaleTo(1, 20);

            OpenSettings();
        }

        void OnDatePicked(object s, EventArgs e)
        {
            // Only the picked month and year select decks, and the previous date list is replaced.
            var date = picker_date.GetMonthYear();
            filterList_date = DeckUtils.GetDecksWithDate(date);
            filter_date = true;
            btn_filter_date.Source = "btn_cancel.png";
            UpdateDeckQuery();
        }

        void OnFolderPicked(object s, EventArgs e)
        {
            // OK with no selection leaves SelectedItem not a string, so the filter stays as it
            // was.
            if (!(picker_folder.SelectedItem is string))
                return;

            filterList_folder = DeckUtils.GetDecksWithCategory(picker_folder.SelectedItem as string);
            filter_folder = true;
            btn_filter_folder.Source = "btn_cancel.png";
            UpdateDeckQuery();
        }

        /// <summary>
        /// Child i of the stack is the card whose visibility sits at slot i, so indices line up
        /// with the SkipLast enumeration.
        /// </summary>
        void UpdateDeckQuery()
        {
            List<bool> deckCardsVisible = new List<bool>();

            // Skipping the last child keeps the non-card label out of the cast to DeckCard.
            foreach (DeckCard element in decks_stackLayout.Children.SkipLast(1))
            {
                deckCardsVisible.Add(element.IsVisible);
            }

            // With every filter off, all cards are shown.
            if (!filter_search && !filter_date && !filter_folder)
            {
                for (int i = 0; i < deckCardsVisible.Count; i++)
                {
                    deckCardsVisible[i] = true;
                }
            }
            else
            {
                for (int i = 0; i < deckCardsVisible.Count; i++)
                {
                    DeckCard curCard = decks_stackLayout.Children[i] as DeckCard;

                    // A card shows only if it is in the list of each active filter, while inactive
                    // filters pass everything. Example: search matches A and B and folder matches
                    // B and C, so only B stays visible.
                    if ((!filter_search || filterList_search.Contains(curCard.DeckObject)) &&
                         (!filter_date || filterList_date.Contains(curCard.DeckObject)) &&
                         (!filter_folder || filterList_folder.Contains(curCard.DeckObject)))
                        deckCardsVisible[i] = true;
                    else
                        deckCardsVisible[i] = false;
                }
            }

            for (int i = 0; i < deckCardsVisible.Count; i++)
            {
                // IsVisible is written only when it changes, avoiding needless layout passes.
                if (((DeckCard)decks_stackLayout.Children[i]).IsVisible != deckCardsVisible[i])
                    ((DeckCard)decks_stackLayout.Children[i]).IsVisible = deckCardsVisible[i];
            }
        }

        /// <summary>
        /// The index comes from the card's event and is used directly as a position in
        /// DeckUtils.Decks by SetFolder.
        /// </summary>
        void OnChangeFolderClicked(int index)
        {
            var prompt = new PromptConfig()
            {
                Title = Localization.Get("assign_folder_title"),
                Message = Localization.Get("assign_folder_message"),
                Placeholder = Localization.Get("assign_folder_placeholder"),
                OkText = Localization.Get("ok"),
                IsCancellable = true,
                CancelText = Localization.Get("cancel"),
                OnAction = (result) =>
                {
                    if (!result.Ok)
                        return;

                    // Only a literally empty name is rejected; cancelling does nothing.
                    if (result.Text == "")
                    {
                        var userToast = new ToastConfig(Localization.Get("folder_cannot_be_empty"));
                        UserDialogs.Instance.Toast(userToast);
                        return;
                    }

                    SetFolder(index, result.Text);
                }
            };

            UserDialogs.Instance.Prompt(prompt);
        }

        void SetFolder(int index, string catName)
        {
            // Folder names are upper-cased, so "rock" and "Rock" land in one folder; the picker
            // list is refreshed before the decks are saved.
            DeckUtils.Decks[index].Category = catName.ToUpper();
            parent.SavedDecks.RefreshCategories();
            DeckUtils.SaveDecks();
        }

        /// <summary>
        /// Bulk loading passes reorder false so sorting runs once at the end, and opacity 0 so
        /// CreateDeckCards can fade each card in.
        /// </summary>
        void CreateCard(SavedDeck deck, bool reorder = true, bool setOpacityZero = false)
        {
            DeckCard newCard = new DeckCard();

            if (setOpacityZero)
                newCard.Opacity = 0;

            newCard.DeckObject = deck;

            newCard.OnEditClicked += OnCardEditClicked;
            newCard.OnDeleteClicked += OnCardDeleteClicked;
            newCard.OnShareClicked += OnCardShareClicked;
            newCard.OnExportClicked += OnCardExportClicked;
            newCard.OnCategoryChangeClicked += OnChangeFolderClicked;

            // Inserting at the front keeps the trailing label last even before any reorder.
            decks_stackLayout.Children.Insert(0, newCard);

            if (reorder)
                ReorderDecks();
        }

        /// <summary>
        /// A deck containing an "Empty" card is not exported; instead a warning is shown, with a
        /// 1-in-4 chance, since Next(0, 4) yields 0 to 3, of an ad first and a longer 8-second
        /// toast.
        /// </summary>
        void OnCardExportClicked(object sender, List<string> deckCards)
        {
            if (deckCards.IndexOf("Empty") != -1)
            {
                if (random.Next(0, 4) == 0)
                {
                    DependencyService.Get<IInterstitialAd>().ClosedAction = new Action(() => { });
                    DependencyService.Get<IInterstitialAd>().ShowInterstitial();

                    UserDialogs.Instance.Toast(Localization.Get("empty_cards_warning"), TimeSpan.FromSeconds(8));
                    parent.FirstInterstitial = false;
                }
                else
                {
                    UserDialogs.Instance.Toast(Localization.Get("empty_cards_warning"));
                }
                return;
            }

            string url = URLUtils.BuildDeckUrl(deckCards, UrlType.ShareURL);

            // A null URL means the deck could not be encoded, so an error toast replaces the
            // export.
            if (url == null)
            {
                ToastConfig builder = new ToastConfig(Localization.Get("error_export_card")) { Duration = TimeSpan.FromSeconds(10) };

                // An ad is shown if none has been shown yet or on a 50% draw, and any shown ad
                // clears FirstInterstitial.
                if (parent.FirstInterstitial || random.Next(0, 2) == 0)
                {
                    DependencyService.Get<IInterstitialAd>().ClosedAction = new Action(() => { });
                    DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                    UserDialogs.Instance.Toast(builder);
                    parent.FirstInterstitial = false;
                }
                else
                {
                    UserDialogs.Instance.Toast(builder);
                }
            }
            else
            {
                // The toast stays 25 seconds and offers an action that opens the same URL again if
                // the first attempt did not take.
                ToastConfig toastBuilder = new ToastConfig(Localization.Get("opening_in_cr"))
                {
                    Action = new ToastAction()
                    {
                        Text = Localization.Get("not_working"),
                        TextColor = System.Drawing.Color.FromArgb(66, 134, 244),
                        Action = () =>
                        {
                            Device.OpenUri(new Uri(URLUtils.BuildDeckUrl(deckCards, UrlType.ShareURL)));
                        }
                    },
                    Duration = TimeSpan.FromSeconds(25)
                };

                UserDialogs.Instance.Toast(toastBuilder);

                if (parent.FirstInterstitial || random.Next(0, 2) == 0)
                {
                    // With an ad, the URL opens only after the ad closes; otherwise it opens at
                    // once.
                    DependencyService.Get<IInterstitialAd>().ClosedAction = new Action(() =>
                    {
                        Device.OpenUri(new Uri(URLUtils.BuildDeckUrl(deckCards, UrlType.ShareURL)));
                    });
                    DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                    parent.FirstInterstitial = false;
                }
                else
                {
                    Device.OpenUri(new Uri(URLUtils.BuildDeckUrl(deckCards, UrlType.ShareURL)));
                }
            }
        }

        /// <summary>
        /// Every share shows an ad first; the share sheet opens in ClosedAction with the average
        /// elixir and the deck name formatted into the message.
        /// </summary>
        void OnCardShareClicked(object sender, SavedDeck deck, string avgElixir)
        {
            if (Plugin.Share.CrossShare.IsSupported)
            {
                DeckUtils.IndexOfDeck(deck);

                List<string> deckCards = deck.Item2;

                // Decks with an "Empty" card cannot be shared, and no ad is shown in that case.
                if (deckCards.IndexOf("Empty") != -1)
                {
                    UserDialogs.Instance.Toast(Localization.Get("empty_cards_warning"));
                    return;
                }

                DependencyService.Get<IInterstitialAd>().ClosedAction = async () =>
                {
                    string url = URLUtils.BuildDeckUrl(deckCards, UrlType.ShareURL);

                    // A false result from the share sheet is reported as an alert.
                    if (!await Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage { Url = url, Text = String.Format(Localization.Get("share_content_message"), avgElixir, deck.Item1) }))
                    {
                        UserDialogs.Instance.Alert(Localization.Get("share_error"));
                    }
                };
                DependencyService.Get<IInterstitialAd>().ShowInterstitial();
            }
            else
            {
                UserDialogs.Instance.Alert(Localization.Get("sharing_unsupported"), Localization.Get("share_error_title"));
            }
        }

        void OnCardDeleteClicked(object sender, SavedDeck deck)
        {
            var confirmConfig = new ConfirmConfig()
            {
                Title = Localization.Get("confirm_deletion"),
                OkText = Localization.Get("yes"),
                CancelText = Localization.Get("no"),
                Message = String.Format(Localization.Get("delete_confirmation"), deck.Item1),
                OnAction = (confirmed) =>
                {
                    // Cancelling the confirmation leaves the deck and its card untouched.
                    if (confirmed)
                    {
                        /*
                         * This deletes the DeckCard view
                         */
                        int indexofdeck = DeckUtils.IndexOfDeck(deck);

                        // One confirmation in four shows an ad and defers both removals to its
                        // ClosedAction; the index was taken at confirmation and is captured by the
                        // closure.
                        if (random.Next(0, 4) == 0)
                        {
                            DependencyService.Get<IInterstitialAd>().ClosedAction = () =>
                            {
                                // The sender is the card that raised the event, so the view and
                                // the list entry go together.
                                decks_stackLayout.Children.Remove((View)sender);
                                DeleteDeck(indexofdeck);
                            };
                            DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                            parent.FirstInterstitial = false;
                        }
                        else
                        {
                            decks_stackLayout.Children.Remove((View)sender);
                            DeleteDeck(indexofdeck);
                        }
                    }
                }
            };

            UserDialogs.Instance.Confirm(confirmConfig);
        }

        void OnCardEditClicked(object sender, SavedDeck deck)
        {
            // The deck's position in DeckUtils.Decks becomes DeckPage's active index before
            // navigating to the editor.
            parent.DeckPage.ActiveDeckIndex = DeckUtils.IndexOfDeck(deck);
            parent.NavigateToEditDeck();
        }
        #endregion

        #region Deck Card Events
        /// <summary>
        /// Relies on cards sitting in name order, so a deck's position in the name-sorted list is
        /// its card's position. Example: Decks ["Zap", "Arrow"] with index 0 sorts to ["Arrow",
        /// "Zap"], giving position 1, the second card.
        /// </summary>
        internal void UpdateDeck(int activeDeckIndex)
        {
            if (parent != null && DeckUtils.Decks != null)
            {
                int sortedDeckIndex = DeckUtils.Decks.OrderBy(x => x.Item1).ToList().IndexOf(DeckUtils.Decks[activeDeckIndex]);

                DeckCard curCard;

                try
                {
                    curCard = (DeckCard)decks_stackLayout.Children[sortedDeckIndex];
                }
                catch (InvalidCastException)
                {
                    return;
                }

                curCard.DeckObject = DeckUtils.Decks[activeDeckIndex];
            }
        }

        /// <summary>
        /// Any exception from removing, refreshing or saving is swallowed, and the active-index
        /// adjustment below still runs.
        /// </summary>
        void DeleteDeck(int index)
        {
            try
            {
                DeckUtils.Decks.RemoveAt(index);
                RefreshCategories();
                DeckUtils.SaveDecks();
            }
            catch (Exception) { }

            // The active index follows its deck when one before it is removed. Removing the active
            // deck itself shows the one before it, or the new first deck, while any deck is left.
            if (index <= parent.DeckPage.ActiveDeckIndex && DeckUtils.Decks.Count > 0)
                parent.DeckPage.ActiveDeckIndex = Math.Max(parent.DeckPage.ActiveDeckIndex - 1, 0);
        }
        #endregion

        public void RenameDeckCard(string newname, int index)
        {
            // The card is located by the deck's place in the name-sorted list, matching both name
            // and card list; decks equal in both resolve to the first match.
            int sortedDeckIndex = DeckUtils.Decks.OrderBy(x => x.Item1).ToList().FindIndex(x => x.Item1 == DeckUtils.Decks[index].Item1 && x.Item2.SequenceEqual(DeckUtils.Decks[index].Item2));
            DeckCard cardToRename = (DeckCard)decks_stackLayout.Children[sortedDeckIndex];
            cardToRename.DeckName = newname;

            // The renamed card is then moved to its new place in name order.
            ReorderDecks();
        }

        public void RefreshCategories()
        {
            // Rebuilt from DeckUtils on each call, so the folder picker also loses folders whose
            // last deck was deleted or moved.
            categories.Clear();
            foreach (string name in DeckUtils.GetCategories())
            {
                categories.Add(name);
            }
        }

        void OpenSettings()
        {
            var config = new ActionSheetConfig()
            {
                Message = String.Format(Localization.Get("sorting_settings_prompt"), sortmodes[parent.DeckPage.SortMode]),
                Options = new List<ActionSheetOption>()
                {
                    new ActionSheetOption(sortmodes[0], () => { parent.DeckPage.SortMode = 0; CreateSortChangedToast(); }),
                    new ActionSheetOption(sortmodes[1], () => { parent.DeckPage.SortMode = 1; CreateSortChangedToast(); }),
                    new ActionSheetOption(sortmodes[2], () => { parent.DeckPage.SortMode = 2; CreateSortChangedToast(); })
                },
                Title = Localization.Get("sorting_settings_title"),
                UseBottomSheet = false
            };

            UserDialogs.Instance.ActionSheet(config);
        }

        void CreateSortChangedToast()
        {
            UserDialogs.Instance.Toast(String.Format(Localization.Get("sorting_mode_changed"), sortmodes[parent.DeckPage.SortMode]));
        }

        /// <summary>
        /// The deck is created only after the ad closes; an empty name shows an ad and an 8-second
        /// toast instead.
        /// </summary>
        void AddNewDeck()
        {
            var promptConfig = new PromptConfig()
            {
                Title = Localization.Get("new_deck"),
                Message = Localization.Get("new_deck_prompt"),
                Placeholder = Localization.Get("deck_name_placeholder"),
                OkText = Localization.Get("ok"),
                IsCancellable = true,
                CancelText = Localization.Get("cancel"),
                OnAction = (result) =>
                {
                    if (!result.Ok)
                        return;

                    if (result.Text == "")
                    {
                        var userToast = new ToastConfig(Localization.Get("deck_name_cannot_be_empty"));
                        userToast.Duration = TimeSpan.FromSeconds(8);

                        DependencyService.Get<IInterstitialAd>().ClosedAction = new Action(() => { });
                        DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                        UserDialogs.Instance.Toast(userToast);
                        return;
                    }

                    DependencyService.Get<IInterstitialAd>().ClosedAction = new Action(() => { OnNewDeckAdded(result.Text); });
                    DependencyService.Get<IInterstitialAd>().ShowInterstitial();
                }
            };

            UserDialogs.Instance.Prompt(promptConfig);
        }

        private void OnNewDeckAdded(string name)
        {
            SavedDeck newDeck =  SavedDeck.Create(name, Deck.Empty);
            // Appending makes Count - 1 the new deck's index for the editor, while CreateCard
            // places its view by name; nothing is saved here.
            DeckUtils.Decks.Add(newDeck);

            CreateCard(newDeck);
            parent.DeckPage.ActiveDeckIndex = DeckUtils.Decks.Count - 1;
            parent.NavigateToEditDeck();
        }

        public async Task CreateDeckCards()
        {
            // Cards are inserted at the front in ascending order, so they start reversed, and the
            // single ReorderDecks call puts them back into name order.
            foreach (SavedDeck deck in DeckUtils.Decks.OrderBy(x => x.Item1))
            {
                CreateCard(deck, false, true);
            }
            ReorderDecks();

            List<Task> tasks = new List<Task>();
            // Both fades run together and are awaited jointly before the loading views are hidden.
            tasks.Add(Task.Run(async () =>
            {
                await loadingIndicator.FadeTo(0, 50);
            }));

            tasks.Add(Task.Run(async () =>
            {
                await loadingLabel.FadeTo(0, 50);
            }));

            await Task.WhenAll(tasks.ToArray());

            loadingIndicator.IsVisible = false;
            loadingLabel.IsVisible = false;

            // Each card fades in over 100 ms without being awaited, and the 50 ms delay staggers
            // them: three cards start at 0, 50 and 100 ms.
            foreach (View curDeckCard in decks_stackLayout.Children)
            {
                curDeckCard.FadeTo(1, 100);
                await Task.Delay(50);
            }
        }

        public void ReorderDecks()
        {
            if (parent != null && decks_stackLayout != null)
            {
                // The label sorts under "zz". Reversed, [label, C, B, A] is lowered one by one to
                // the front, leaving [A, B, C, label]; raising the label then keeps it last even
                // if a name sorts after "zz".
                List<View> decksSorted = decks_stackLayout.Children.OrderBy(x => x is DeckCard ? ((DeckCard)x).DeckName : "zz").Reverse().ToList();

                View addLabel = decksSorted.Find(x => x is Label);
                foreach (View deckCard in decksSorted)
                {
                    decks_stackLayout.LowerChild(deckCard);
                }
                decks_stackLayout.RaiseChild(addLabel);
            }
        }

        /// <summary>
        /// Lets other pages add a card for a deck and have it sorted into place.
        /// </summary>
        internal void CreateNewCard(SavedDeck deck)
        {
            CreateCard(deck);
        }
    }
}
