// Stand-in for Microsoft.Xna.Framework.GamerServices (the Xbox Live guide, sign-in and
// marketplace), which MonoGame does not have and which is not rebuilt here. Only the members the
// game calls. The trial stays in force: IsTrialMode answers true, the marketplace buys nothing,
// sign-in signs nobody in. The message box and the keyboard input are a console dialog: the
// question goes to standard output and the answer is one line read from standard input.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public class Gamer
    {
        public static readonly ReadOnlyCollection<Gamer> SignedInGamers = new List<Gamer>().AsReadOnly();
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        class Dialog : IAsyncResult
        {
            public object Answer;
            public object AsyncState { get; set; }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get { return done.WaitOne(0); } }
            public readonly ManualResetEvent done = new ManualResetEvent(false);
        }

        static Dialog open;

        /// <summary>No purchase can be made here; only a test's own call turns the trial off.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible { get { return open != null; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly) { }

        public static void ShowMarketplace(PlayerIndex player) { }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> names = new List<string>(buttons);
            string prompt = title + "\n" + text + "\n";
            for (int i = 0; i < names.Count; i++)
                prompt += "  " + (i + 1) + ". " + names[i] + (i == focusButton ? " (default)" : "") + "\n";
            return Show(prompt + "Answer with a number: ", callback, state, line =>
            {
                int n;
                if (line == "") return (int?)focusButton;
                if (int.TryParse(line, out n) && n >= 1 && n <= names.Count) return (int?)(n - 1);
                return null;
            });
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)End(result);
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            return Show(title + "\n" + description + "\nType it and press Enter [" + defaultText + "]: ", callback, state, line => line == "" ? defaultText : line);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)End(result);
        }

        static IAsyncResult Show(string prompt, AsyncCallback callback, object state, Func<string, object> answer)
        {
            Dialog d = new Dialog { AsyncState = state };
            if (Interlocked.CompareExchange(ref open, d, null) != null)
                return null;
            Console.Write(prompt);
            new Thread(() =>
            {
                string line = Console.In.ReadLine();
                d.Answer = line == null ? null : answer(line.Trim());
                d.done.Set();
                open = null;
                if (callback != null) callback(d);
            }) { IsBackground = true }.Start();
            return d;
        }

        static object End(IAsyncResult result)
        {
            Dialog d = (Dialog)result;
            d.done.WaitOne();
            return d.Answer;
        }
    }
}
