// Stand-in for Acr.UserDialogs, which no registry serves here: the toast, alert, confirm, prompt
// and action sheet dialogs that the app opens, with their config classes, shown on the console.
// A dialog that asks for something reads one line of standard input as the user's answer.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class ToastAction
    {
        public string Text { get; set; }
        public System.Drawing.Color? TextColor { get; set; }
        public Action Action { get; set; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }

        public string Message { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        public ToastAction Action { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text) { Ok = ok; Text = text; }

        public bool Ok { get; }
        public string Text { get; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Placeholder { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public Action<bool> OnAction { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null) { Text = text; Action = action; }

        public string Text { get; set; }
        public Action Action { get; set; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();
        public bool UseBottomSheet { get; set; }
    }

    public interface IUserDialogs
    {
        IDisposable Toast(ToastConfig config);
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Confirm(ConfirmConfig config);
        IDisposable Prompt(PromptConfig config);
        IDisposable ActionSheet(ActionSheetConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }

        public static void Init(Android.App.Activity activity)
        {
            Instance = new ConsoleUserDialogs();
        }
    }

    public class ConsoleUserDialogs : IUserDialogs
    {
        /// <summary>
        /// The last toast shown, whose action button the user may still press.
        /// </summary>
        public ToastConfig LastToast { get; private set; }

        public IDisposable Toast(ToastConfig config)
        {
            LastToast = config;
            var action = config.Action == null ? "" : $" [{config.Action.Text}]";
            Console.WriteLine($"[toast] {config.Message}{action}");
            return null;
        }

        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            var config = new ToastConfig(title);
            if (dismissTimer != null)
                config.Duration = dismissTimer.Value;
            return Toast(config);
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Console.WriteLine(title == null ? $"[alert] {message}" : $"[alert] {title}: {message}");
            return null;
        }

        /// <summary>
        /// "y" presses OK; any other line, or the end of input, presses Cancel.
        /// </summary>
        public IDisposable Confirm(ConfirmConfig config)
        {
            Console.WriteLine($"[confirm] {config.Title}: {config.Message} (y: {config.OkText}, n: {config.CancelText})");
            var answer = Console.ReadLine();
            config.OnAction?.Invoke(answer?.Trim() == "y");
            return null;
        }

        /// <summary>
        /// The line read is the text typed, then OK; "&lt;cancel&gt;", or the end of input,
        /// presses Cancel with nothing typed.
        /// </summary>
        public IDisposable Prompt(PromptConfig config)
        {
            Console.WriteLine($"[prompt] {config.Title}: {config.Message} ({config.Placeholder})");
            var line = Console.ReadLine();
            var result = line == null || line == "<cancel>" ? new PromptResult(false, "") : new PromptResult(true, line);
            config.OnAction?.Invoke(result);
            return null;
        }

        /// <summary>
        /// Lists the options by number and runs the action of the one whose number is read;
        /// anything else chooses none.
        /// </summary>
        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            Console.WriteLine($"[actionsheet] {config.Title}: {config.Message}");
            for (int i = 0; i < config.Options.Count; i++)
                Console.WriteLine($"  {i} {config.Options[i].Text}");
            if (int.TryParse(Console.ReadLine(), out var chosen) && chosen >= 0 && chosen < config.Options.Count)
                config.Options[chosen].Action?.Invoke();
            return null;
        }
    }
}
