// Stand-in for Xamarin.Forms' Android platform (Forms.Init and FormsAppCompatActivity), which
// needs an Android build.
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void SetFlags(params string[] flags) { }

        public static void Init(Android.Content.Context activity, Bundle bundle) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application) { }
    }
}
