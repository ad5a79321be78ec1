/*
 * Lets the user edit saved decks. On first appearance it loads the shared deck list, builds the
 * active deck as eight slots and hides that deck's cards from the card list. Tapping a list card
 * selects it and makes the deck slots wiggle. Tapping a deck slot next swaps the selected card
 * into that slot, saves the decks and tells the saved-decks page. The rename and folder prompts
 * also write to the shared deck list and save it. The page expects its parent to be a MainPage
 * whose second child is the SavedDecks page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Acr.UserDialogs;
using DeckShelf.Controls;
using DeckShelf.Extensions;
using DeckShelf.Layout;
using DeckShelf.Resources;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace DeckShelf
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeckPage : ContentPage
	{
		/// <summary>
		/// Makes the setup in OnAppearing run only once, even though the page can appear many
		/// times.
		/// </summary>
		private bool created;
		private MainPage parent;
		private SavedDecks savedDecksPage;

		List<CachedImage> DeckImages = new List<CachedImage>();
		/// <summary>
		/// The list card waiting for a deck slot; null means no swap is pending.
		/// </summary>
		private Card selectedCard;
		Grid SecondaryGrid;
		private Grid rootGrid;
		private Grid deckGrid_Cards;
		private Deck activeDeck;
		private BoxView updatingScreen;
		private Label updatingText;

		int sortModeIndex = 0;
		int activeDeckIndex = 0;

		SortingMode sortMode = SortingMode.Elixir;

		public DeckPage()
		{
			InitializeComponent();
			created = false;
		}

		protected override async void OnAppearing()
		{
			if (!created)
			{
				// These casts throw InvalidCastException if the page is hosted in some other
				// parent, or if child 1 is not a SavedDecks page.
				parent = (MainPage)Parent;
				savedDecksPage = (SavedDecks)parent.Children[1];
				SetLoadingState(true, Localization.Get("loading"));
				activeDeckIndex = DeckUtils.ActiveDeckIndex;
				await InitializeDeckBuilder();
				SetLoadingState(false);

				created = true;
			}
		}

		async System.Threading.Tasks.Task InitializeDeckBuilder()
		{
			// These handlers are attached only during the one-time setup, so they are never added
			// twice.
			deck_cardsGrid.OnCardClicked += OnDeckCardClicked;
			cardList.OnCardPressed += OnListCardClicked;
			cardList.Init(CardUtils.Cards);
			cardList.SortMode = sortMode;

			// When the deck list is null, no deck is loaded. An empty list gets a new empty deck
			// so that index 0 is valid.
			if (DeckUtils.Decks != null)
			{
				if (DeckUtils.Decks.Count == 0)
				{
					SavedDeck newDeck = SavedDeck.Create(Localization.Get("new_deck"), Deck.Empty);
					DeckUtils.Decks.Add(newDeck);
					SetActiveDeck(0);
					savedDecksPage.CreateNewCard(newDeck);
				}
				else
				{
					SetActiveDeck(activeDeckIndex);
				}
			}
		}

		public int ActiveDeckIndex
		{
			get { return activeDeckIndex; }
			set
			{
				// Keeps the page's index and the shared one in step, saves it, then reloads the
				// shown deck.
				activeDeckIndex = value;
				DeckUtils.ActiveDeckIndex = value;
				DeckUtils.SaveDecks();
				SetActiveDeck(value);
			}
		}

		internal int SortMode
		{
			get { return (int)sortMode; }
			set
			{
				sortMode = (SortingMode)value;
				cardList.SortMode = sortMode;
			}
		}

		/// <summary>
		/// The update runs on the main thread, so this method can be called from async
		/// continuations.
		/// </summary>
		private void SetLoadingState(bool state, string loadText = "Loading...")
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				loading_text.Text = loadText;
				loading_text.IsVisible = state;
				loading_view.IsVisible = state;
			});
		}

		private void RenameDeck(string newname)
		{
			parent.SavedDecks.RenameDeckCard(newname, activeDeckIndex);
			// Item1 holds the stored name; the in-memory deck name is updated too so the labels
			// match.
			DeckUtils.Decks[activeDeckIndex].Item1 = newname;
			activeDeck.Name = newname;
			UpdateLabels();
			DeckUtils.SaveDecks();
		}

		private void SetFolder(string catName)
		{
			// Folder names are upper-cased, so "work" and "Work" end up in the same folder.
			DeckUtils.Decks[activeDeckIndex].Category = catName.ToUpper();
			parent.SavedDecks.RefreshCategories();
			DeckUtils.SaveDecks();
		}

		private void UpdateCardsWrapLayout()
		{
		}

		private void CreateAdView()
		{
			AdView adView = new AdView
			{
				WidthRequest = 320,
				VerticalOptions = LayoutOptions.StartAndExpand,
			};

			if (Device.Idiom == TargetIdiom.Tablet)
			{
				adView.HeightRequest = 90;
			}

			Grid.SetRow(adView, 1);
			rootGrid.Children.Add(adView);
		}

		internal void SetActiveDeck(int index)
		{
			// A negative index is clamped to 0; an index past the end of the list throws.
			if (index < 0)
			{
				index = 0;
			}
			activeDeck = new Deck();
			activeDeck.Name = DeckUtils.Decks[index].Item1;
			activeDeck.Cards = new List<Card>();
			int cardCount = 0;
			// The stored strings "Empty" and "Error" become placeholder cards; any other string is
			// looked up by card name.
			foreach (string str in DeckUtils.Decks[index].Item2)
			{

				if (str == "Empty")
				{ activeDeck.Cards.Add(Card.Empty); }
				else if (str == "Error")
				{ activeDeck.Cards.Add(Card.Error); }
				else
				{ activeDeck.Cards.Add(CardUtils.FindCardByName(str)); }
				cardCount++;
			}

			// Fills the deck up to eight slots. For example, five stored names make this loop run
			// three times. With eight or more names, nothing is added.
			for (int i = 0; i < 8 - cardCount; i++)
			{
				activeDeck.Cards.Add(Card.Empty);
			}
			deck_cardsGrid.SetAllCards(activeDeck.Cards);

			// Every card is shown first and then the deck's cards are hidden, so the list only
			// offers cards that are not in the deck.
			cardList.ShowAll();
			foreach (Card card in activeDeck.Cards)
			{
				cardList.SetCardVisibility(card, false);
			}

			activeDeckLabel.Text = DeckUtils.Decks[index].Item1;

			UpdateLabels();
		}

		private void UpdateLabels()
		{
			// The invariant culture always uses a dot as the decimal separator, with one decimal
			// place.
			deck_averageElixirLabel.Text = Localization.Get("elixir_cost") + " " + DeckUtils.GetAverageElixirCost(DeckUtils.Decks[activeDeckIndex].Item2).ToString("0.0", CultureInfo.InvariantCulture);
			if (activeDeckLabel != null)
			{
				// Names longer than 17 characters show their first 17 characters followed by
				// "...".
				var shortName = activeDeck.Name.Length > 17 ? activeDeck.Name.Remove(17) + "..." : activeDeck.Name;
				activeDeckLabel.Text = shortName;
			}
		}

		/// <summary>
		/// Shared by the rename and folder buttons; it drops taps while a press animation is
		/// running.
		/// </summary>
		bool buttonTransitioning = false;

		private async void OnChangeFolderClicked(object s, EventArgs e)
		{
			if (buttonTransitioning)
				return;
			buttonTransitioning = true;
			var btn = (View)s;
			await btn.ScaleTo(0.95, 20);
			await btn.ScaleTo(1, 20);

			var prompt = new PromptConfig
			{
				Title = Localization.Get("assign_folder_title"),
				Message = Localization.Get("assign_folder_message"),
				Placeholder = Localization.Get("assign_folder_placeholder"),
				OkText = Localization.Get("ok"),
				IsCancellable = true,
				CancelText = Localization.Get("cancel"),
				OnAction = (result) =>
				{
					// An empty name is rejected with a toast; a name made only of spaces is
					// accepted.
					if (result.Text == "")
					{
						var toast = new ToastConfig(Localization.Get("folder_cannot_be_empty"));
						UserDialogs.Instance.Toast(toast);
					}
					else
					{
						SetFolder(result.Text);
					}
				},
			};

			UserDialogs.Instance.Prompt(prompt);
			// Prompt does not wait for the user, so the flag is cleared as soon as the prompt is
			// shown and only covers the animation.
			buttonTransitioning = false;
		}

		private async void OnRenameClicked(object s, EventArgs e)
		{
			if (buttonTransitioning)
				return;
			buttonTransitioning = true;
			var imgsender = (CachedImage)s;
			// Errors from the animation are ignored so the prompt still opens.
			try
			{
				await imgsender.ScaleTo(0.95, 20);
				await imgsender.ScaleTo(1, 20);
			}
			catch (Exception) { }
			var prompt = new PromptConfig
			{
				Title = Localization.Get("rename_deck_title"),
				Message = Localization.Get("rename_deck_prompt"),
				Placeholder = Localization.Get("deck_name_placeholder"),
				OkText = Localization.Get("ok"),
				IsCancellable = true,
				CancelText = Localization.Get("cancel"),
				OnAction = (result) =>
				{
					if (result.Text == "")
					{
						var toast = new ToastConfig(Localization.Get("deck_name_cannot_be_empty"));
						UserDialogs.Instance.Toast(toast);
					}
					else
					{
						RenameDeck(result.Text);
					}
				},
			};

			UserDialogs.Instance.Prompt(prompt);
			buttonTransitioning = false;
		}

		public void UpdateDeck(Card deckCard, Card listCard)
		{
			// The slot index that is returned places the new name at the same position in the
			// stored name list.
			int index = deck_cardsGrid.ReplaceSelectedCard(selectedCard);

			// The card removed from the deck goes back into the list, and the card that came in is
			// hidden from it.
			cardList.SetCardVisibility(deckCard, true);
			cardList.SetCardVisibility(selectedCard, false);
			SetLoadingState(true, Localization.Get("updating"));
			// The deck is stored by card name, and SetActiveDeck turns each name back into a card
			// with FindCardByName.
			DeckUtils.Decks[activeDeckIndex].Item2[index] = listCard.name;
			UpdateLabels();
			DeckUtils.SaveDecks();
			savedDecksPage.UpdateDeck(activeDeckIndex);
			SetLoadingState(false);
		}

		public void SetWigglingActive(bool active)
		{
			deck_cardsGrid.SetWigglingActive(active);
		}

		protected override bool OnBackButtonPressed()
		{
			// Pressing back cancels a pending selection and stops the wiggling before normal back
			// handling runs.
			selectedCard = null;
			SetWigglingActive(false);
			return base.OnBackButtonPressed();
		}

		public void OnListCardClicked(Card card)
		{
			selectedCard = card;
			SetWigglingActive(true);
		}

		private void OnDeckCardClicked(Card card)
		{
			// A tap on a deck slot only does something after a list card has been chosen.
			if (selectedCard != null)
			{
				UpdateDeck(card, selectedCard);
				SetWigglingActive(false);
				selectedCard = null;
			}
		}
	}
}
