// Stand-in for the Android platform, which does not run on these machines: the activity, intent,
// bundle and resource types that the app's Android start (src/Droid) calls.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPathPrefix { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public Android.Content.Intent Intent { get; set; }
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        /// <summary>
        /// Always a fresh Resources with the fixed metrics below, where Android's come from the
        /// device's real screen.
        /// </summary>
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        /// <summary>
        /// Ignores the id, where Android's SetTheme applies that theme resource to the activity.
        /// </summary>
        public virtual void SetTheme(int resId) { }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        /// <summary>
        /// What Android does when it starts the activity: calls OnCreate.
        /// </summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    public static class Application
    {
        /// <summary>
        /// A bare Context with nothing behind it, where Android gives the running app's context.
        /// </summary>
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }
}

namespace Android.Content
{
    public class Context
    {
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(string action, Android.Net.Uri data = null)
        {
            Action = action;
            Data = data;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public string DataString => Data?.ToString();
    }
}

namespace Android.Net
{
    /// <summary>
    /// Keeps the text it was parsed from, as Android's Uri does.
    /// </summary>
    public sealed class Uri
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        /// <summary>
        /// Parses nothing, and only ToString is offered, where Android's Uri also splits out the
        /// scheme, host and path.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    /// <summary>
    /// A 1080 x 1920 screen at density 3, a common phone.
    /// </summary>
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class StrictMode
    {
        /// <summary>
        /// Ignores the policy, and its builder records nothing, where Android applies the policy to
        /// the calling thread.
        /// </summary>
        public static void SetThreadPolicy(ThreadPolicy policy) { }

        public sealed class ThreadPolicy
        {
            public sealed class Builder
            {
                public Builder DetectAll() => this;
                public Builder PenaltyLog() => this;
                public ThreadPolicy Build() => new ThreadPolicy();
            }
        }
    }
}

namespace DeckShelf.Droid
{
    /// <summary>
    /// The resource ids that the Android build generates for the app's styles and layouts.
    /// </summary>
    public partial class Resource
    {
        public partial class Style
        {
            public const int MainTheme = 0x7f0d0001;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0001;
            public const int Toolbar = 0x7f0b0002;
        }
    }
}
