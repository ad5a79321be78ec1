/*
 * Registers itself as the Xamarin.Forms dependency for IInterstitialAd and loads one interstitial
 * when it is constructed. ShowInterstitial shows that ad if it has loaded. Otherwise it calls
 * OpenedAction and then ClosedAction at once, so callers waiting on those actions still go on.
 * Once an ad has been shown and closed, the listener runs the caller's close action and then
 * requests a new ad for the next show.
 */
using System;
using Android.Gms.Ads;
using Xamarin.Forms;


[assembly: Dependency(typeof(DeckShelf.Droid.InterstitialAd_Android))]
namespace DeckShelf.Droid
{
    class InterstitialAd_Android : IInterstitialAd
    {
        InterstitialAd _interstitialAd;
        public System.Action OpenedAction { get; set; } = () => { };
        public System.Action ClosedAction { get; set; } = () => { };

        public InterstitialAd_Android()
        {
            LoadInterstitialAd();
        }

        public void ShowInterstitial()
        {
            // IsLoaded is false while the first request is still pending or after it has failed,
            // and both cases take the direct-callback branch.
            if (_interstitialAd.IsLoaded)
                _interstitialAd.Show();

            else
            {
                OpenedAction();
                ClosedAction();
            }
        }

        void LoadInterstitialAd()
        {
            string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

            _interstitialAd = new InterstitialAd(Android.App.Application.Context);
            _interstitialAd.AdUnitId = adUnitId;

            var requestbuilder = new AdRequest.Builder();
            requestbuilder.AddTestDevice("YOUR_TEST_DEVICE_ID");
            _interstitialAd.LoadAd(requestbuilder.Build());

            var listener = new InterstitialAdListener();
            _interstitialAd.AdListener = listener;

            // The listener calls this after ClosedAction, so the caller's close handling runs
            // before the replacement ad is requested.
            listener.BaseClosedAction = () =>
            {
                // This reload request has no test device on it, unlike the first request made in
                // this method.
                _interstitialAd.LoadAd(new AdRequest.Builder().Build());
            };

            // The listener calls the current delegates, so actions set after the service was
            // obtained still run when the ad closes.
            listener.ClosedAction = () => ClosedAction();
            listener.OpenedAction = () => OpenedAction();
        }

        public const bool TEST_MODE = false;
    }
}
