/*
 * Checks that the Android ad service runs the opened and closed actions set after it was built, by
 * reading its private ad through reflection and firing that ad's listener directly.
 */
using System.Reflection;
using Android.Gms.Ads;
using DeckShelf.Droid;
using Xunit;

namespace DeckShelf.Tests
{
    public class InterstitialAdTests
    {
        [Fact]
        public void ClosedAdRunsTheActionsSetAfterTheServiceWasMade()
        {
            var service = new InterstitialAd_Android();
            int opened = 0, closed = 0;
            service.OpenedAction = () => opened++;
            service.ClosedAction = () => closed++;

            // The ad network calls the listener when a loaded ad is shown and closed.
            var ad = (InterstitialAd)typeof(InterstitialAd_Android).GetField("_interstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            // Each event fires once, so each counter must read exactly one.
            ad.AdListener.OnAdOpened();
            ad.AdListener.OnAdClosed();

            Assert.Equal(1, opened);
            Assert.Equal(1, closed);
        }
    }
}
