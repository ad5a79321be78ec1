// Stand-in for the phone: starts the app the way Android starts it (MainActivity.OnCreate with the
// intent that opened it), runs its main thread, shows the current tab as text, and takes the
// user's touches as commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using Android.Content;
using Android.OS;
using DeckShelf.Droid;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace DeckShelf.Device
{
    static class Program
    {
        static List<View> shown = new List<View>();

        static int Main(string[] args)
        {
            // A phone's app folder always exists.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

            var looper = Looper.PrepareMainLooper();
            var activity = new MainActivity
            {
                Intent = args.Length > 0 ? new Intent(Intent.ActionView, Android.Net.Uri.Parse(args[0])) : new Intent(Intent.ActionMain)
            };
            activity.PerformCreate(null);

            while (true)
            {
                looper.RunUntilSettled();
                PrintScreen();
                var line = Console.ReadLine();
                if (line == null || line.Trim() == "quit")
                    return 0;
                Console.WriteLine("> " + line);
                if (!Run(line.Trim()))
                    return 0;
            }
        }

        /// <summary>
        /// Carries out one command; false when the app has quit.
        /// </summary>
        static bool Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var tabs = Application.Current.MainPage as TabbedPage;
            try
            {
                switch (words.FirstOrDefault())
                {
                    case "tab":
                        tabs.CurrentPage = tabs.Children[int.Parse(words[1])];
                        break;
                    case "tap":
                        var view = Find(words);
                        // Only tap gesture recognizers answer, so a view that reacts to touch in
                        // another way, such as a button's click, cannot be pressed here as it can
                        // on a phone.
                        var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                        if (tap == null)
                            Console.WriteLine("[device] nothing to tap there");
                        else
                            tap.SendTapped(view);
                        break;
                    case "type":
                        ((Entry)Find(words.Take(2).ToArray())).Text = string.Join(" ", words.Skip(2));
                        break;
                    case "pick":
                        ((Picker)Find(words.Take(2).ToArray())).SelectedIndex = int.Parse(words[2]);
                        break;
                    case "back":
                        if (!Application.Current.MainPage.SendBackButtonPressed())
                            return false;
                        break;
                    // Presses the action of the last toast shown even after its Duration has
                    // passed, when a phone's toast would already be gone.
                    case "toast":
                        (UserDialogs.Instance as ConsoleUserDialogs)?.LastToast?.Action?.Action?.Invoke();
                        break;
                    default:
                        Console.WriteLine("[device] commands: tab N, tap NAME [K], tap N, type NAME TEXT, pick NAME INDEX, back, toast, quit");
                        break;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is InvalidCastException)
            {
                Console.WriteLine("[device] " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// The view numbered N on the last screen, or the Kth (from 0) view named NAME.
        /// </summary>
        static View Find(string[] words)
        {
            if (int.TryParse(words[1], out var number))
                return shown[number];
            var named = shown.Where(x => x.StyleId == words[1]).ToList();
            if (named.Count == 0)
                throw new InvalidOperationException($"no view named {words[1]} on this screen");
            return named[words.Length > 2 ? int.Parse(words[2]) : 0];
        }

        static void PrintScreen()
        {
            var tabs = (TabbedPage)Application.Current.MainPage;
            Console.WriteLine("== " + string.Join(" | ", tabs.Children.Select((page, i) => page == tabs.CurrentPage ? $"[{i} {page.Title}]" : $"{i} {page.Title}")));
            shown.Clear();
            Collect(tabs.CurrentPage);
            for (int i = 0; i < shown.Count; i++)
            {
                var name = shown[i].StyleId == null ? "" : shown[i].StyleId + " ";
                Console.WriteLine($"{i,3} {name}{Describe(shown[i])}");
            }
            // A blank line ends the screen.
            Console.WriteLine();
        }

        static void Collect(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var children = ((IElementController)element).LogicalChildren;
            // A view that is not a layout, such as a list view, is listed whole and its content is
            // not visited, so rows a phone would let the user touch cannot be reached by name or
            // number.
            if (element is View view && !(element is Xamarin.Forms.Layout))
                shown.Add(view);
            else
                foreach (var child in children)
                    Collect(child);
        }

        static string Describe(View view)
        {
            switch (view)
            {
                case Label label: return $"\"{label.Text}\"";
                case Entry entry: return $"[{entry.Text}] ({entry.Placeholder})";
                case Picker picker: return $"<{picker.SelectedItem}>";
                case CachedImage image: return "image " + Source(image.Source);
                case ActivityIndicator indicator: return indicator.IsRunning ? "(loading)" : "";
                default: return $"({view.GetType().Name})";
            }
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri.ToString();
                default: return "-";
            }
        }
    }
}
