/*
 * Shows eight card images and reports which card the user tapped. The images deck_card0 to
 * deck_card7 come from the XAML. A tap on any image plays a short press animation and stores that
 * image in selectedCard. It then maps the image back to a Card through CardUtils.FindCardByIcon
 * and raises OnCardClicked. A caller can then load a new card into that slot with
 * ReplaceSelectedCard, or fill all eight slots with SetAllCards. SetWigglingActive starts or stops
 * a looping tilt on every card, and all eight loops share one CancellationTokenSource.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DeckShelf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckGrid : ContentView
    {
        public delegate void CardClickedEventHandler(Card card);
        public event CardClickedEventHandler OnCardClicked;
        /// <summary>
        /// Set on each tap before OnCardClicked is raised; ReplaceSelectedCard reads it, so call
        /// that only after a tap has set it.
        /// </summary>
        public CachedImage selectedCard { get; private set; }

        /// <summary>
        /// One source serves all eight wiggle loops, and a new one is created each time wiggling
        /// starts.
        /// </summary>
        private CancellationTokenSource wiggleToken;
        private Random rng;
        /// <summary>
        /// Records the current state so that repeated calls with the same value do nothing.
        /// </summary>
        private bool wiggling;

        public DeckGrid()
        {
            InitializeComponent();
            rng = new Random();

            // One recognizer is shared by all eight images, and the sender tells CardClicked which
            // image was tapped.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += CardClicked;
            deck_card0.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card1.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card2.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card3.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card4.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card5.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card6.GestureRecognizers.Add(tapGestureRecognizer);
            deck_card7.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private async void CardClicked(object sender, EventArgs e)
        {
            selectedCard = (CachedImage)sender;
            // The image shrinks to 95% and returns over 20 ms each way, as press feedback before
            // the event fires.
            await selectedCard.ScaleTo(0.95, 20);
            await selectedCard.ScaleTo(1, 20);
            var card = CardUtils.FindCardByIcon(selectedCard);
            OnCardClicked.Invoke(card);
        }

        public int ReplaceSelectedCard(Card card)
        {
            selectedCard.Source = card.Icon.Source;
            // This is the image's position among cardGrid's children, for example 2 for the third
            // child, or -1 if it is not a child.
            return cardGrid.Children.IndexOf(selectedCard);
        }

        public void SetAllCards(List<Card> cards)
        {
            // Needs at least eight cards; cards[i] goes to deck_card i in order, and any further
            // entries are ignored.
            deck_card0.Source = cards[0].Icon.Source;
            deck_card1.Source = cards[1].Icon.Source;
            deck_card2.Source = cards[2].Icon.Source;
            deck_card3.Source = cards[3].Icon.Source;
            deck_card4.Source = cards[4].Icon.Source;
            deck_card5.Source = cards[5].Icon.Source;
            deck_card6.Source = cards[6].Icon.Source;
            deck_card7.Source = cards[7].Icon.Source;
        }


        public void SetWigglingActive(bool active)
        {
            // Without this guard, a second start would replace wiggleToken while the old loops
            // were still running, and a stop before any start would use a null token.
            if (wiggling == active) return;
            if(active == true)
            {
                wiggling = true;
                wiggleToken = new CancellationTokenSource();

                Task.Run(() => WiggleCard(deck_card0, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card1, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card2, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card3, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card4, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card5, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card6, wiggleToken.Token));
                Task.Run(() => WiggleCard(deck_card7, wiggleToken.Token));
            }
            else
            {
                // Each loop sees the cancellation at its next check, which comes after the current
                // cycle, and the rotations are then set back to level.
                wiggleToken.Cancel();
                deck_card0.Rotation = 0;
                deck_card1.Rotation = 0;
                deck_card2.Rotation = 0;
                deck_card3.Rotation = 0;
                deck_card4.Rotation = 0;
                deck_card5.Rotation = 0;
                deck_card6.Rotation = 0;
                deck_card7.Rotation = 0;
                wiggling = false;
            }
        }

        /// <summary>
        /// Each cycle tilts the image to -3°, then 0, then +3°, then 0, at 40 ms per step, so about
        /// 160 ms plus the random pause.
        /// </summary>
        private async Task WiggleCard(CachedImage image, CancellationToken token)
        {
            while (token.IsCancellationRequested == false)
            {
                // A random 0-29 ms pause before each cycle keeps the eight cards from rotating in
                // unison. The eight loops share rng, which is not thread-safe, so it is locked.
                int pause;
                lock (rng)
                    pause = rng.Next(0, 30);
                await Task.Delay(pause);
                await image.RotateTo(-3, 40);
                await image.RotateTo(0, 40);
                await image.RotateTo(3, 40);
                await image.RotateTo(0, 40);
            }
        }

    }
}
