using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Four_Corners.Tests
{
    /// <summary>
    /// Runs the game as Program.Main creates it, with two virtual pads (PlayerIndex One and Two)
    /// and a script that goes on one step a frame. A script yields frame counts to wait, or other
    /// scripts (Press, Until) to run in place.
    /// </summary>
    public partial class Play : GameComponent
    {
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_SetWindowInputFocus(IntPtr window);

        public readonly Game1 Game1;
        public readonly VirtualPad[] Pads;
        public bool Finished;
        readonly Stack<IEnumerator> steps = new Stack<IEnumerator>();
        int wait;
        Exception error;

        Play(Game1 game, Func<Play, IEnumerable> script) : base(game)
        {
            Game1 = game;
            Pads = new[] { new VirtualPad(), new VirtualPad() };
            steps.Push(script(this).GetEnumerator());
        }

        /// <summary>
        /// Runs the script in a game of its own, in a new process of this program (one game a
        /// process: a second game in the same process crashes in Mesa's GL), with the given lines
        /// on its standard input. The game ending before the script does fails it unless ends is set.
        /// Returns what the game printed.
        /// </summary>
        public static string Run(Func<Play, IEnumerable> script, string input = "", bool ends = false)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string arg in new[] { "exec", typeof(Play).Assembly.Location, script.Method.DeclaringType.FullName, script.Method.Name })
                start.ArgumentList.Add(arg);
            start.Environment["XDG_DATA_HOME"] = Directory.CreateTempSubdirectory("four-corners-").FullName;
            using (Process game = Process.Start(start))
            {
                var output = game.StandardOutput.ReadToEndAsync();
                var errors = game.StandardError.ReadToEndAsync();
                game.StandardInput.Write(input);
                game.StandardInput.Close();
                if (!game.WaitForExit(180000))
                    game.Kill();
                game.WaitForExit();
                string printed = output.Result + errors.Result;
                Assert.True(game.ExitCode == (ends ? Ended : 0), "exit code " + game.ExitCode + "\n" + printed);
                return printed;
            }
        }

        const int Ended = 3;

        static int Main(string[] args)
        {
            MethodInfo script = Type.GetType(args[0]).GetMethod(args[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            using (Game1 game = new Game1())
            {
                Play play = new Play(game, p => (IEnumerable)script.Invoke(null, new object[] { p }));
                game.Components.Add(play);
                game.Run();
                if (play.error != null)
                {
                    Console.Error.WriteLine(play.error);
                    return 1;
                }
                return play.Finished ? 0 : Ended;
            }
        }

        public override void Update(GameTime gameTime)
        {
            SDL_SetWindowInputFocus(Game.Window.Handle);
            if (wait-- > 0)
                return;
            try
            {
                while (steps.Count > 0)
                {
                    if (!steps.Peek().MoveNext())
                        steps.Pop();
                    else if (steps.Peek().Current is IEnumerable inner)
                        steps.Push(inner.GetEnumerator());
                    else
                    {
                        wait = (int)steps.Peek().Current - 1;
                        return;
                    }
                }
                Finished = true;
            }
            catch (Exception e)
            {
                error = e;
            }
            Game.Exit();
        }

        /// <summary>A private field of the game.</summary>
        public object this[string field]
        {
            get { return typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(Game1); }
        }

        public string State { get { return this["gameState"].ToString(); } }

        /// <summary>
        /// Holds a button until the game has read it down for a few frames, then lets it go until
        /// it has read it up for a few. The pads are read once a tick, and a game running behind
        /// runs several frames in a tick, so a count of frames alone can pass unseen.
        /// </summary>
        public IEnumerable Press(Buttons button, int pad = 0)
        {
            Pads[pad].Set(button, true);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).IsButtonDown(button), button + " down");
            yield return 2;
            Pads[pad].Set(button, false);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).IsButtonUp(button), button + " up");
            yield return 2;
        }

        /// <summary>Waits until the condition holds; fails after the given seconds.</summary>
        public IEnumerable Until(Func<bool> condition, string what, double seconds = 10)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("waited " + seconds + " s for " + what + "; state " + State);
                yield return 1;
            }
        }

        /// <summary>From the title through the splash to the main menu, pad One as player 1.</summary>
        public IEnumerable ToMainMenu()
        {
            yield return Until(() => State == "Splash", "the splash");
            yield return Press(Buttons.A);
            yield return Until(() => State == "MainMenu", "the main menu");
        }

        /// <summary>From the title to a one-player match on Easy as Spring on Level 1.</summary>
        public IEnumerable ToMatch()
        {
            yield return ToMainMenu();
            foreach (string state in new[] { "DifficultySelect", "RaceSelect", "LevelSelect", "Playing" })
            {
                yield return Press(Buttons.A);
                yield return Until(() => State == state, state);
            }
        }
    }
}
