// Stand-in for Xamarin.Forms' Android platform (Forms.Init and FormsAppCompatActivity), which
// needs an Android build. It runs Xamarin.Forms on the main looper and shows the app on a console:
// alerts and opened links are printed, and animations end at once.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object alertSubscriber = new object();

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(Android.Content.Context activity, Bundle bundle)
        {
            Device.PlatformServices = new ConsolePlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Every page alert is printed and answered at once with true, the accept button, where
            // the phone waits for the user's press.
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} ({alert.Accept ?? alert.Cancel})");
                alert.SetResult(true);
            });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// A ticker whose animations jump to their end values.
        /// </summary>
        class ConsoleTicker : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        /// <summary>
        /// The app's isolated storage, kept in a folder of its own.
        /// </summary>
        class FolderStore : IIsolatedStorageFile
        {
            readonly string root;

            public FolderStore(string root) { this.root = root; }

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
                Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class ConsolePlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            /// <summary>
            /// Always Light, whatever the system setting, where Android reports the device's
            /// current theme.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Ticker CreateTicker() => new ConsoleTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) =>
                Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            /// <summary>
            /// Fixed sizes that ignore the target type and useOldSizes, both of which Android takes
            /// into account.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    default: return 14;
                }
            }

            /// <summary>
            /// Ignores the name and gives Color.Default, where Android looks the name up among its
            /// system colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                new HttpClient().GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() =>
                new FolderStore(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IsolatedStorage"));

            // The phone would hand the link to the app that opens it.
            public void OpenUriAction(Uri uri) => Console.WriteLine($"[open] {uri}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Looper.MainLooper.Post(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public void QuitApplication() => Environment.Exit(0);

            /// <summary>
            /// Every native view measures 40 by 40, whatever the view and the constraints, where
            /// Android measures the native control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(40, 40));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>
        /// Shows the app's main page: its pages get Appearing, and a tabbed page sends Appearing and
        /// Disappearing to its tabs as the current one changes.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            var mainPage = application.MainPage;
            mainPage.IsPlatformEnabled = true;
            if (mainPage is TabbedPage tabs)
            {
                foreach (var child in tabs.Children)
                    child.IsPlatformEnabled = true;
                tabs.PropertyChanging += (s, e) =>
                {
                    if (e.PropertyName == nameof(TabbedPage.CurrentPage))
                        tabs.CurrentPage?.SendDisappearing();
                };
                tabs.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(TabbedPage.CurrentPage))
                        tabs.CurrentPage?.SendAppearing();
                };
            }
            application.SendStart();
            mainPage.SendAppearing();
        }
    }
}
