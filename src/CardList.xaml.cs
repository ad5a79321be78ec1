/*
 * Shows cards as tappable images in a wrap layout that can be hidden, shown and reordered. Init
 * sorts the cards, builds one cached image per card and records it by card key. A tap animates the
 * image and raises OnCardPressed with the card found from that image. SetCardVisibility reaches
 * images through the key map, while ShowAll and ReorderList work on the layout's children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DeckShelf.Extensions;
using DeckShelf.Layout;
using Android.Gms.Ads;
using FFImageLoading.Forms;
using Android.Content.Res;

namespace DeckShelf
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CardList : ContentView
	{
		public delegate void CardPressedEventHandler(Card cardPressed);
		public event CardPressedEventHandler OnCardPressed;

		/// <summary>
		/// ReorderList reads this; setting it through SortMode reorders the layout at once.
		/// </summary>
		SortingMode _sortMode;

		public CardList()
		{
			InitializeComponent();
		}

		Dictionary<string, CachedImage> cardImageDictionary = new Dictionary<string, CachedImage>();

		List<Card> Cards { get; set; }


		public SortingMode SortMode
		{
			get => _sortMode;
			set
			{
				_sortMode = value;
				ReorderList();
			}
		}

		/// <summary>
		/// The caller's list is sorted in place, since Cards holds the same reference.
		/// </summary>
		public void Init(List<Card> cards)
		{
			Cards = cards;
			Cards.Sort((Card x, Card y) =>
			{
				if (x.Rarity.CompareTo(y.Rarity) == 0)
				{
					if (x.elixir.CompareTo(y.elixir) == 0)
						return x.name.CompareTo(y.name);
					else
						return x.elixir.CompareTo(y.elixir);
				}
				else
					return x.Rarity.CompareTo(y.Rarity);
			}
			);

			// One recognizer serves every image, and CardClicked tells them apart by sender.
			var gesture = new TapGestureRecognizer();
			gesture.Tapped += CardClicked;
			foreach (var card in Cards)
			{
				CachedImage image = new CachedImage()
				{
					Source = card.Icon.Source,
					HeightRequest = 70,
					FadeAnimationForCachedImages = true,
					FadeAnimationEnabled = true,
					CacheDuration = TimeSpan.FromDays(30),
					Aspect = Aspect.AspectFit,
					LoadingPlaceholder = "card_socket_loading.png",
					ErrorPlaceholder = "card_socket_error.png"
				};
				image.GestureRecognizers.Add(gesture);
				cards_wrapLayout.Children.Add(image);
				// A repeated key replaces the earlier entry, so that image stays in the layout but
				// SetCardVisibility can no longer reach it.
				cardImageDictionary[card.key] = image;
			}


		}


		private async void CardClicked(object sender, EventArgs e)
		{

			// Both scales finish before the event is raised, giving a short press effect.
			await (sender as CachedImage).ScaleTo(0.95, 20);
			await (sender as CachedImage).ScaleTo(1, 20);

			Card cardPressed = CardUtils.FindCardByIcon(sender as CachedImage);

			OnCardPressed(cardPressed);
		}


		public void SetCardVisibility(Card card, bool visible)
		{
			try
			{
				// A card whose key was never added in Init is ignored through the caught
				// exception.
				if (!CardUtils.IsEmpty(card) && !CardUtils.IsError(card))
					cardImageDictionary[card.key].IsVisible = visible;
			}
			catch (KeyNotFoundException)
			{ }
		}

		public void ShowAll()
		{
			foreach(var child in cards_wrapLayout.Children)
            {
				child.IsVisible = true;
            }
		}

		/// <summary>
		/// Puts the card images in the order of SortMode: Rarity by rarity, then elixir, then name
		/// (Init's order); Elixir by elixir, then name; Name by name.
		/// </summary>
		public void ReorderList()
		{
			IList<View> images = cards_wrapLayout.Children.ToList();
			// Each image's card is looked up once, not on every comparison.
			var cardOf = images.ToDictionary(image => image, image => CardUtils.FindCardByIcon((CachedImage)image));
			images.Sort((x, y) =>
			{
				Card a = cardOf[(View)x];
				Card b = cardOf[(View)y];
				int byRarity = _sortMode == SortingMode.Rarity ? a.Rarity.CompareTo(b.Rarity) : 0;
				int byElixir = _sortMode != SortingMode.Name ? a.elixir.CompareTo(b.elixir) : 0;
				// In Elixir mode two cards of elixir 3 tie on elixir, so name decides and "A"
				// precedes "B".
				return byRarity != 0 ? byRarity : byElixir != 0 ? byElixir : a.name.CompareTo(b.name);
			});
			// Raising each image in turn to the end leaves the layout in the sorted order.
			foreach (var image in images)
			{
				cards_wrapLayout.RaiseChild(image);
			}
		}
	  }
}
