/*
 * Starts the app and the deck-stats service as dotnet child processes and drives them for the
 * tests. The service is started once per test collection on a free loopback port and polled until
 * it answers. Each Phone starts the app with its own data folder and the service URL in its
 * environment, writes command lines to its input and reads output up to the end of each printed
 * screen. Disposing the service kills it; disposing a Phone closes its input and requires exit
 * code 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Xunit;

namespace DeckShelf.Tests
{
    static class Programs
    {
        /// <summary>
        /// Program paths come from assembly metadata entries keyed by program name; Single throws
        /// if the name is missing or appears twice.
        /// </summary>
        public static string PathOf(string name) => typeof(Programs).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == name).Value;

        /// <summary>
        /// Runs the named program's file through dotnet with all three streams redirected, so tests
        /// can write commands and read output.
        /// </summary>
        public static Process Start(string name, IEnumerable<string> args, Dictionary<string, string> environment = null)
        {
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            info.ArgumentList.Add(PathOf(name));
            foreach (var arg in args)
                info.ArgumentList.Add(arg);
            // A null environment adds nothing; each given entry adds to or replaces the inherited
            // variables.
            foreach (var pair in environment ?? new Dictionary<string, string>())
                info.Environment[pair.Key] = pair.Value;
            return Process.Start(info);
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose an unused port; the listener is stopped at once so the
            // child process can bind the port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// The web service stand-in, started on a free loopback port for the tests that share it.
    /// </summary>
    public sealed class RoyaleApiService : IDisposable
    {
        readonly Process process;

        public RoyaleApiService()
        {
            Url = $"http://127.0.0.1:{Programs.FreePort()}";
            process = Programs.Start("RoyaleApi", new[] { "--urls", Url });
            // The service is sent nothing, so its input is closed at once.
            process.StandardInput.Close();
            // Both output streams are read in the background and thrown away, so the child never
            // stalls on a full pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            using var client = new HttpClient();
            var waited = Stopwatch.StartNew();
            // Polls the card endpoint until it answers with success. Connection errors are
            // swallowed with a 100 ms pause for 30 seconds; after that the filter lets the
            // exception escape and the fixture fails.
            while (true)
            {
                try
                {
                    if (client.GetAsync(Url + "/constants?keys=cards").Result.IsSuccessStatusCode)
                        break;
                }
                catch (AggregateException) when (waited.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string Url { get; }

        public void Dispose()
        {
            // Waiting after Kill makes sure the process has ended before Dispose returns.
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Tests in the "service" collection share one RoyaleApiService, created before the first of
    /// them and disposed after the last.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<RoyaleApiService> { }

    /// <summary>
    /// The app on the stand-in phone, driven a command at a time.
    /// </summary>
    sealed class Phone : IDisposable
    {
        readonly Process process;
        /// <summary>
        /// Error output arrives on a background thread, so it is appended under a lock; Dispose
        /// adds it to the crash message.
        /// </summary>
        readonly StringBuilder errors = new StringBuilder();

        public Phone(string apiUrl, string link = null, string folder = null)
        {
            // A new empty folder unless a seeded one is given; XDG_DATA_HOME points the app there,
            // and SavedDecks reads decks.json from it.
            Folder = folder ?? NewFolder();
            process = Programs.Start("Device", link == null ? new string[0] : new[] { link },
                new Dictionary<string, string> { ["XDG_DATA_HOME"] = Folder, ["ROYALEAPI_URL"] = apiUrl });
            process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            // Waits for the first screen, so each test starts once the app has drawn it.
            Screen = ReadScreen();
        }

        public string Folder { get; }

        /// <summary>
        /// What the phone printed for the last command: dialogs, then the screen.
        /// </summary>
        public string Screen { get; private set; }

        public static string NewFolder()
        {
            // A GUID per folder keeps each Phone's data apart under one temp directory.
            var folder = Path.Combine(Path.GetTempPath(), "deckshelf-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string WithDecks(params SavedDeck[] decks)
        {
            var folder = NewFolder();
            // Decks are written in the JSON shape that SavedDecks reads back.
            File.WriteAllText(Path.Combine(folder, "decks.json"), JsonConvert.SerializeObject(decks));
            return folder;
        }

        public List<SavedDeck> SavedDecks() =>
            JsonConvert.DeserializeObject<List<SavedDeck>>(File.ReadAllText(Path.Combine(Folder, "decks.json")));

        /// <summary>
        /// Sends a command and the answers to the dialogs it opens; returns what was printed.
        /// </summary>
        public string Do(params string[] lines)
        {
            foreach (var line in lines)
                process.StandardInput.WriteLine(line);
            // Flushing makes the lines reach the app before ReadScreen waits for its answer.
            process.StandardInput.Flush();
            return Screen = ReadScreen();
        }

        /// <summary>
        /// The number of the first line of the screen that holds the text.
        /// </summary>
        public int Number(string text)
        {
            // Only lines that start with a number and a space count; the first one holding the
            // text wins, and First throws if there is none.
            var line = Screen.Split('\n').First(x => x.Contains(text) && Regex.IsMatch(x, @"^\s*\d+ "));
            return int.Parse(line.Trim().Split(' ')[0]);
        }

        /// <summary>
        /// The texts of the screen's labels with that name, in order.
        /// </summary>
        public List<string> Texts(string name) => Regex.Matches(Screen.Substring(Screen.LastIndexOf("== ")), $@"^\s*\d+ {name} ""(.*)""\r?$", RegexOptions.Multiline)
            .Select(x => x.Groups[1].Value).ToList();

        string ReadScreen()
        {
            var text = new StringBuilder();
            // Turns true at the first line starting with "== ", so dialog output printed before
            // the screen is kept and a blank line ends the read only after the screen has begun.
            bool screen = false;
            while (true)
            {
                var read = process.StandardOutput.ReadLineAsync();
                // The 60-second limit turns a hung app into a failed test instead of a stuck run.
                if (!read.Wait(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("the phone printed no screen: " + text);
                var line = read.Result;
                // Null means the output has ended because the app quit, so whatever was read is
                // returned.
                if (line == null)
                    return text.ToString();
                text.AppendLine(line);
                if (line.StartsWith("== "))
                    screen = true;
                else if (screen && line == "")
                    return text.ToString();
            }
        }

        /// <summary>
        /// Ends the input, as at the end of a piped run; the app must quit without a crash.
        /// </summary>
        public void Dispose()
        {
            // Closing input marks its end; the rest of the output is drained before waiting, so
            // the app can't block on a full pipe.
            process.StandardInput.Close();
            var rest = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // The crash message carries the remaining output and all error text.
            Assert.True(process.ExitCode == 0, "the app crashed: " + rest + errors);
        }
    }
}
