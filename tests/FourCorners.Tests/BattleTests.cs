using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Four_Corners.Tests
{
    public partial class Play
    {
        /// <summary>The player that pad 0 or 1 drives (player2 is the computer in a one-player match).</summary>
        public Player Side(int pad) { return (Player)this[pad == 0 ? "player1" : "player2"]; }
        /// <summary>The match's units and places of a kind.</summary>
        public IEnumerable<T> All<T>() { return ((List<Entity>)this["Entities"]).OfType<T>(); }

        /// <summary>A private field of any object of the game.</summary>
        public static object FieldOf(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Sets a private field of any object of the game.</summary>
        public static void SetFieldOf(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);
        }

        /// <summary>
        /// Holds a pad's button until the game has done what it should, then lets it go and waits
        /// until the pad reads released (the game may run several updates between two reads of the
        /// pads, so a press of a fixed number of updates can go unseen).
        /// </summary>
        public IEnumerable PressTill(Buttons button, int pad, Func<bool> done, string what)
        {
            Pads[pad].Set(button, true);
            yield return Until(done, what, 5);
            Pads[pad].Set(button, false);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).IsButtonUp(button), "the button let go", 5);
            yield return 1;
        }

        /// <summary>Holds a pad's stick one way until the game has done what it should, then centres it.</summary>
        public IEnumerable PullTill(int pad, float x, float y, Func<bool> done, string what)
        {
            Pads[pad].SetStick(x, y);
            yield return Until(done, what, 5);
            Pads[pad].SetStick(0, 0);
            yield return Until(() => GamePad.GetState((PlayerIndex)pad).ThumbSticks.Left == Vector2.Zero, "the stick centred", 5);
            yield return 1;
        }

        /// <summary>From the title to a two-player match on Level 1: pad One plays Spring, pad Two Summer.</summary>
        public IEnumerable ToMatchOfTwo()
        {
            yield return ToMainMenu();
            yield return PressTill(Buttons.A, 1, () => this["Player2ControllerIndex"] != null, "pad Two joined");
            yield return PressTill(Buttons.A, 0, () => State == "GameTypeSelect", "the game type select");
            yield return PressTill(Buttons.DPadDown, 0, () => ((Menu)this["typeSelect"]).getSelectedName() == "Two Player", "Two Player");
            yield return PressTill(Buttons.A, 0, () => State == "RaceSelect", "the race select");
            yield return PressTill(Buttons.A, 0, () => this["Player1Race"] != null, "player 1's race");
            yield return PressTill(Buttons.A, 1, () => State == "LevelSelect", "the level select");
            yield return PressTill(Buttons.A, 0, () => State == "Playing", "the match");
        }

        /// <summary>From the title to a one-player match against the computer at a difficulty, as Spring on Level 1.</summary>
        public IEnumerable ToMatchVsComputer(string difficulty)
        {
            yield return ToMainMenu();
            yield return PressTill(Buttons.A, 0, () => State == "DifficultySelect", "the difficulty select");
            Menu menu = (Menu)this["difficultySelect"];
            while (menu.getSelectedName() != difficulty)
            {
                string before = menu.getSelectedName();
                yield return PressTill(Buttons.DPadDown, 0, () => menu.getSelectedName() != before, "the next difficulty");
            }
            yield return PressTill(Buttons.A, 0, () => State == "RaceSelect", "the race select");
            yield return PressTill(Buttons.A, 0, () => State == "LevelSelect", "the level select");
            yield return PressTill(Buttons.A, 0, () => State == "Playing", "the match");
        }

        /// <summary>Pushes a pad's stick until its spirit is over a spot on its screen.</summary>
        public IEnumerable SpiritOver(int pad, Func<Rectangle> onScreen, double seconds = 10)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!Side(pad).MySpirit().MyCenter().Intersects(onScreen()))
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("the spirit did not reach " + onScreen() + "; it is at " + Side(pad).MySpirit().MyCenter());
                Point spirit = Side(pad).MySpirit().MyCenter().Center;
                Vector2 d = new Vector2(onScreen().Center.X - spirit.X, spirit.Y - onScreen().Center.Y) / 100f;
                if (d.Length() > 1)
                    d.Normalize();
                Pads[pad].SetStick(d.X, d.Y);
                yield return 1;
            }
            yield return PullTill(pad, 0, 0, () => true, "");
        }

        /// <summary>Takes a pad's spirit to its capital, waits for the last build, then builds the unit on the mission as soon as it has the money.</summary>
        public IEnumerable BuildAtCapital(int pad, Player.SelectedPrototype unit, Unit.Stance mission)
        {
            Player p = Side(pad);
            yield return SpiritOver(pad, () => p.MyCapital().MeRelative(p.MyOffset()));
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

    public class BattleTests
    {
        [Fact]
        public void EssencesOnInfiltrateTakeASpireOnTheFourthOrbAndItBuildsAndPaysFaster()
        {
            Play.Run(Spire);
        }

        static IEnumerable Spire(Play p)
        {
            yield return p.ToMatchOfTwo();
            Player me = p.Side(0);
            for (int i = 0; i < 4; i++)
                yield return p.BuildAtCapital(0, Player.SelectedPrototype.Essence, Unit.Stance.Move);
            Spire spire = null;
            yield return p.Until(() => (spire = p.All<Spire>().FirstOrDefault(s => s.OrbColor(2) == me.myColor)) != null, "three orbs taken", 30);
            Assert.Null(spire.MyOwner());
            Assert.Equal(0, me.numberOfSpires);
            yield return p.Until(() => spire.MyOwner() == me, "the fourth orb", 15);
            Assert.Equal(1, me.numberOfSpires);
            Assert.Empty(p.All<Essence>());

            // Income: paid every 1.2 s with one spire instead of 1.5 s (the game's clock is 16 ms a frame).
            yield return p.Until(() => (float)Play.FieldOf(me, "currencyTimer") == 0, "a payout", 3);
            int frames = 0;
            do { yield return 1; frames++; } while ((float)Play.FieldOf(me, "currencyTimer") != 0);
            Assert.InRange(frames, 74, 77);

            yield return p.SpiritOver(0, () => spire.MeRelative(me.MyOffset()));
            yield return p.PressTill(Buttons.A, 0, () => me.state == Player.State.Menu, "the spire's build menu");
            Assert.Equal(spire.Me(), me.MyBuildLoc());
        }

        [Fact]
        public void EssencesOnPossessGolemTakeAFinishedQuarrysOrbsAndAGolemJoinsTheirSide()
        {
            Play.Run(Quarry);
        }

        static IEnumerable Quarry(Play p)
        {
            yield return p.ToMatchOfTwo();
            Player me = p.Side(0);
            Quary quarry = p.All<Quary>().Single();
            Assert.False(quarry.GolemReady());
            // A quarry takes 60 s to build; its clock is put near the end so the game finishes it.
            Play.SetFieldOf(quarry, "buildTimer", 59f);
            for (int i = 0; i < 2; i++)
                yield return p.BuildAtCapital(0, Player.SelectedPrototype.Essence, Unit.Stance.FindGolem);
            Assert.True(quarry.GolemReady());
            yield return p.Until(() => quarry.OrbColor(0) == me.myColor, "the first orb", 20);
            Assert.Empty(p.All<GolemOne>());
            yield return p.Until(() => p.All<GolemOne>().Any(), "a golem", 15);
            GolemOne golem = p.All<GolemOne>().Single();
            Assert.Same(me, golem.MyOwner());
            Assert.Equal(1, me.numberOfGolems);
            Assert.Empty(p.All<Essence>());
            Assert.False(quarry.GolemReady());
        }

        [Fact]
        public void StartInAMatchGoesToTheMainMenuOnResumeWhichReturnsToTheSameMatch()
        {
            Play.Run(PauseAndResume);
        }

        static IEnumerable PauseAndResume(Play p)
        {
            yield return p.ToMatchVsComputer("Easy");
            Player me = p.Side(0), computer = p.Side(1);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.One, Unit.Stance.Guard);
            yield return p.PressTill(Buttons.Start, 0, () => p.State == "MainMenu", "the main menu");
            Menu menu = (Menu)p["mainMenu"];
            Assert.Equal("Resume", menu.getSelectedName());
            float seconds = (float)p["seconds"], built = me.BuildPercentage();
            int money = computer.MyCurrency();
            List<Entity> entities = p.All<Entity>().ToList();
            yield return 120;
            Assert.Equal(seconds, (float)p["seconds"]);
            Assert.Equal(built, me.BuildPercentage());
            Assert.Equal(money, computer.MyCurrency());

            yield return p.PressTill(Buttons.A, 0, () => p.State == "Playing", "the match again");
            Assert.Same(me, p.Side(0));
            Assert.Same(computer, p.Side(1));
            Assert.Equal(entities, p.All<Entity>().Take(entities.Count));
            yield return p.Until(() => (float)p["seconds"] > seconds && me.BuildPercentage() > built, "the match going on", 3);
        }

        [Fact]
        public void AnAssaultUnitFindsShootsAndKillsAGuardWhichGoesAwayThenShootsTheCapital()
        {
            Play.Run(Combat);
        }

        static IEnumerable Combat(Play p)
        {
            yield return p.ToMatchOfTwo();
            Player me = p.Side(0), enemy = p.Side(1);
            yield return p.BuildAtCapital(1, Player.SelectedPrototype.One, Unit.Stance.Guard);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.Two, Unit.Stance.Assault);
            Unit guard = null, ninja = null;
            yield return p.Until(() => (guard = p.All<SummerPrototypeOne>().FirstOrDefault()) != null && (ninja = p.All<SpringPrototypeTwo>().FirstOrDefault()) != null, "both units", 15);
            yield return p.Until(() => guard.state == Unit.State.Dying, "the guard shot down", 20);
            Assert.True(ninja.MyHp() < ninja.MyMaxHp(), "the guard shot back");
            Assert.Equal(1, me.unitsSlain);
            Assert.Equal(0, enemy.unitsSlain);
            yield return p.Until(() => !p.All<Unit>().Contains(guard), "the dead guard gone", 2);
            yield return p.Until(() => enemy.MyCapital().MyHp() < enemy.MyCapital().MyMaxHp(), "the capital shot", 10);
            Assert.Equal(Unit.State.Alive, ninja.state);
        }

        [Fact]
        public void ACapitalAtNoHpEndsTheMatchOnTheGameOverScreenAndStartGoesToTheMainMenu()
        {
            Play.Run(GameOver);
        }

        static IEnumerable GameOver(Play p)
        {
            yield return p.ToMatchOfTwo();
            Player me = p.Side(0), enemy = p.Side(1);
            // A capital has 5000 hp; the enemy's is put at two hits from a Samurai.
            Play.SetFieldOf(enemy.MyCapital(), "hp", 30);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.One, Unit.Stance.Suicide);
            yield return p.Until(() => p.State == "GameOver", "the game over screen", 30);
            Assert.Equal(0, enemy.MyCapital().MyHp());
            Assert.Equal(Player.Controller.Player1, p["winner"]);
            Assert.Equal(1, me.unitsMade);
            Assert.Equal(0, enemy.unitsMade);
            float seconds = (float)p["seconds"];
            Assert.True(seconds > 10, "the match lasted " + seconds + " s");
            yield return 60;
            Assert.Equal(seconds, (float)p["seconds"]);
            Assert.Equal("GameOver", p.State);
            yield return p.PressTill(Buttons.Start, 0, () => p.State == "MainMenu", "the main menu");
        }

        [Fact]
        public void TheComputerAtHardBuildsOneUnitAtATimeAtOnceAndSendsItsUnitsOnSuicideAtAWeakCapital()
        {
            Play.Run(ComputerAtHard);
        }

        static IEnumerable ComputerAtHard(Play p)
        {
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
            yield return p.ToMatchVsComputer("Hard");
            Player me = p.Side(0), computer = p.Side(1);
            // Hard buys at once, paying the unit's cost only.
            yield return p.Until(() => computer.IsBuildingUnit(), "the computer's first build", 1);
            int chosen = computer.unitOptionsIndex;
            Assert.Equal(1000 - computer.unitCost[chosen], computer.MyCurrency());

            // With money to spare it still buys nothing more until that unit is out.
            Play.SetFieldOf(computer, "currency", 5000);
            int money = 5000;
            Stopwatch clock = Stopwatch.StartNew();
            while (computer.unitsMade == 0)
            {
                Assert.True(computer.MyCurrency() >= money, "bought while building, " + money + " -> " + computer.MyCurrency());
                Assert.True(clock.Elapsed.TotalSeconds < 15, "no unit");
                money = computer.MyCurrency();
                yield return 1;
            }
            Unit first = p.All<Unit>().Single(u => u.MyOwner() == computer);
            if (chosen == 3)
                Assert.True(first.isEssence, "an Essence");
            else
            {
                Assert.EndsWith(new[] { "One", "Two", "Three" }[chosen], first.GetType().Name);
                Assert.Equal(Unit.Stance.Guard, first.stance);
            }
            yield return p.Until(() => computer.IsBuildingUnit(), "the next build", 1);

            // Below a tenth of hp on the enemy capital, Hard sends its units on Suicide.
            Play.SetFieldOf(me.MyCapital(), "hp", 400);
            Unit sent = null;
            yield return p.Until(() => (sent = p.All<Unit>().FirstOrDefault(u => u.MyOwner() == computer && !u.isEssence && u.stance == Unit.Stance.Suicide)) != null, "a unit on Suicide", 25);
            int x = sent.Me().X;
            yield return p.Until(() => sent.Me().X < x - 50, "the unit going for the capital", 5);
        }
    }
}
