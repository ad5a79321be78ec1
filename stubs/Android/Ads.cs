// Stand-in for Google Mobile Ads: there is no ad network here, so an interstitial never loads and
// callers take their no-ad path.
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdOpened() { }
        public virtual void OnAdClosed() { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded => false;

        public void LoadAd(AdRequest request) { }

        public void Show() { }
    }
}
