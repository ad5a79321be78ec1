/*
 * Sets up the single launcher activity, which also opens https links under
 * link.clashroyale.com/deck. OnCreate replaces the splash theme, sets up logging, initializes
 * Forms and the image and dialog libraries, and records the screen height. It then stores any deck
 * link the app was started with and finally hands control to the shared App.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DeckShelf.Extensions;
using FFImageLoading.Forms.Platform;

namespace DeckShelf.Droid
{
    [Activity(Label = "Deck It", Icon = "@drawable/icon", Theme = "@style/splashscreen", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "https", DataHost = "link.clashroyale.com", DataPathPrefix = "/deck")]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The attribute's splash theme shows while the app starts, and swapping to the main
            // theme before base.OnCreate makes the Forms content use the main theme.
            SetTheme(Resource.Style.MainTheme);
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            RequestedOrientation = ScreenOrientation.Portrait;

            // StrictMode only logs thread-policy violations such as disk or network access on the
            // main thread, and the app keeps running.
            StrictMode.SetThreadPolicy(new StrictMode.ThreadPolicy.Builder().DetectAll().PenaltyLog().Build());

            base.OnCreate(bundle);

            // Xamarin.Forms flags take effect only when set before Forms.Init.
            Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
            Xamarin.Forms.Forms.Init(this, bundle);
            CachedImageRenderer.Init(false);
            Acr.UserDialogs.UserDialogs.Init(this);
            // Converts pixels to device-independent units, for example 1920 px at density 3.0
            // gives 640. The int cast drops any fraction.
            App.ScreenHeight = ((int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
            // A deck link that started the app is imported once MainPage has loaded the decks.
            if (Intent?.Data != null)
                DeckUtils.ImportedDeckURL = Intent.DataString;
            LoadApplication(new App());
        }
    }
}
