using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
            get { return FieldOf(Game1, field); }
        }

        public string State { get { return this["gameState"].ToString(); } }

        /// <summary>A private field of any object of the game, or a static one of a type.</summary>
        public static object FieldOf(object o, string field) { return Field(o, field).GetValue(o); }

        /// <summary>Sets a private field of any object of the game.</summary>
        public static void SetFieldOf(object o, string field, object value) { Field(o, field).SetValue(o, value); }

        static FieldInfo Field(object o, string field)
        {
            return (o as Type ?? o.GetType()).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        }

        public Menu Menu(string field) { return (Menu)this[field]; }

        /// <summary>The player that pad 0 or 1 drives (player2 is the computer in a one-player match).</summary>
        public Player Side(int pad) { return (Player)this[pad == 0 ? "player1" : "player2"]; }

        /// <summary>The match's units and places of a kind.</summary>
        public IEnumerable<T> All<T>() { return ((List<Entity>)this["Entities"]).OfType<T>(); }

        public IEnumerable<Unit> Units(Player owner) { return All<Unit>().Where(u => u.MyOwner() == owner); }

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

        /// <summary>
        /// Holds a pad's button until the game has done what it should, then lets it go and waits
        /// until the pad reads released.
        /// </summary>
        public IEnumerable PressTill(Buttons button, int pad, Func<bool> done, string what)
        {
            Pads[pad].Set(button, true);
            yield return Until(done, what, 5);
            Pads[pad].Set(button, false);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).IsButtonUp(button), "the button let go", 5);
            yield return 1;
        }

        /// <summary>Steps down a menu with pad One's D-pad to the entry, then presses A.</summary>
        public IEnumerable Choose(string entry, string menu = "mainMenu")
        {
            for (int i = 0; i < 10 && Menu(menu).getSelectedName() != entry; i++)
                yield return Press(Buttons.DPadDown);
            Assert.True(entry == Menu(menu).getSelectedName(), "no " + entry + " in " + menu + "; state " + State);
            yield return Press(Buttons.A);
        }

        /// <summary>Holds the left stick for the given updates from when the game reads it, then centres it.</summary>
        public IEnumerable Hold(float x, float y, int updates, int pad = 0)
        {
            Pads[pad].SetStick(x, y);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).ThumbSticks.Left != Vector2.Zero, "the stick");
            yield return updates;
            yield return Centre(pad);
        }

        /// <summary>Holds a pad's stick one way until the game has done what it should, then centres it.</summary>
        public IEnumerable PullTill(int pad, float x, float y, Func<bool> done, string what)
        {
            Pads[pad].SetStick(x, y);
            yield return Until(done, what, 5);
            yield return Centre(pad);
            yield return 1;
        }

        IEnumerable Centre(int pad)
        {
            Pads[pad].SetStick(0, 0);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).ThumbSticks.Left == Vector2.Zero, "the stick centred");
        }

        /// <summary>From the title to a one-player match against the computer at a difficulty, as Spring, on a level (Level 6 is the editor).</summary>
        public IEnumerable ToMatch(string difficulty = "Easy", string level = "Level 1")
        {
            yield return ToMainMenu();
            yield return PressTill(Buttons.A, 0, () => State == "DifficultySelect", "the difficulty select");
            yield return Choose(difficulty, "difficultySelect");
            yield return Until(() => State == "RaceSelect", "the race select");
            yield return PressTill(Buttons.A, 0, () => State == "LevelSelect", "the level select");
            yield return Choose(level, "levelSelect");
            yield return Until(() => State != "LevelSelect", level);
        }

        /// <summary>From the title to a two-player match on a level (Level 6 is the editor): pad One plays Spring, pad Two Summer.</summary>
        public IEnumerable ToMatchOfTwo(string level = "Level 1")
        {
            yield return ToMainMenu();
            yield return PressTill(Buttons.A, 1, () => this["Player2ControllerIndex"] != null, "pad Two joined");
            yield return PressTill(Buttons.A, 0, () => State == "GameTypeSelect", "the game type select");
            yield return Choose("Two Player", "typeSelect");
            yield return Until(() => State == "RaceSelect", "the race select");
            yield return PressTill(Buttons.A, 0, () => this["Player1Race"] != null, "player 1's race");
            yield return PressTill(Buttons.A, 1, () => State == "LevelSelect", "the level select");
            yield return Choose(level, "levelSelect");
            yield return Until(() => State != "LevelSelect", level);
        }

        /// <summary>Steers a pad's spirit with the stick until its centre is over a spot on its screen, again if it drifts off.</summary>
        public IEnumerable SpiritTo(int pad, Func<Rectangle> onScreen)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!onScreen().Intersects(Side(pad).MySpirit().MyCenter()))
            {
                if (clock.Elapsed.TotalSeconds > 10)
                    throw new TimeoutException("the spirit did not reach " + onScreen() + "; it is at " + Side(pad).MySpirit().MyCenter());
                Point d = onScreen().Center - Side(pad).MySpirit().MyCenter().Center;
                Pads[pad].SetStick(Axis(d.X), -Axis(d.Y));
                yield return 1;
                if (onScreen().Intersects(Side(pad).MySpirit().MyCenter()))
                    yield return Centre(pad);
            }
        }

        static float Axis(int d)
        {
            return d == 0 ? 0 : Math.Sign(d) * Math.Clamp(Math.Abs(d) / 40f, 0.4f, 1f);
        }

        /// <summary>Takes a pad's spirit to its capital, waits for the last build, then builds the unit on the mission as soon as it has the money.</summary>
        public IEnumerable BuildAtCapital(int pad, Player.SelectedPrototype unit, Unit.Stance mission)
        {
            Player p = Side(pad);
            yield return SpiritTo(pad, () => p.MyCapital().MeRelative(p.MyOffset()));
            yield return Until(() => !p.IsBuildingUnit(), "the last build", 15);
            yield return PressTill(Buttons.A, pad, () => p.state == Player.State.Menu, "the build menu");
            while (p.unitOptions[p.unitOptionsIndex] != unit)
            {
                int option = p.unitOptionsIndex;
                yield return PullTill(pad, 1, 0, () => p.unitOptionsIndex != option, "the next unit");
            }
            yield return PullTill(pad, 0, -1, () => p.option == Player.Option.Bottom, "the mission row");
            while (p.selectedStance[p.selectedStanceIndex] != mission)
            {
                int stance = p.selectedStanceIndex;
                yield return PullTill(pad, 1, 0, () => p.selectedStanceIndex != stance, "the next mission");
            }
            yield return Until(() => p.MyCurrency() >= p.unitCost[p.unitOptionsIndex] + p.stanceCost[p.selectedStanceIndex], "the money", 30);
            yield return PressTill(Buttons.A, pad, () => p.IsBuildingUnit(), "building " + unit + " on " + mission);
        }
    }
}
