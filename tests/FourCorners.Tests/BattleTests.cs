/*
 * xUnit facts that each hand a coroutine script to Play.Run and drive a two-sided match through
 * it. A script yields sub-scripts such as ToMatch, BuildAtCapital, Until and PressTill, or a plain
 * frame count, and between yields it asserts on game objects. Private game state is read and
 * written by field name through Play.FieldOf, Play.SetFieldOf and the Play indexer, so renaming
 * such a field in the game breaks these scripts at run time rather than at compile time. Side(0)
 * is the player on pad One and Side(1) the opponent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Four_Corners.Tests
{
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
            // Four Essences are built one after another at side 0's capital, so the fourth one to
            // arrive is the one that completes the spire.
            for (int i = 0; i < 4; i++)
                yield return p.BuildAtCapital(0, Player.SelectedPrototype.Essence, Unit.Stance.Move);
            Spire spire = null;
            // The lambda assigns spire as it searches, so the later lines work on the first spire
            // whose orb at index 2 has this player's colour, meaning three orbs are taken.
            yield return p.Until(() => (spire = p.All<Spire>().FirstOrDefault(s => s.OrbColor(2) == me.myColor)) != null, "three orbs taken", 30);
            // Three orbs are not enough: the spire has no owner and is not counted yet.
            Assert.Null(spire.MyOwner());
            Assert.Equal(0, me.numberOfSpires);
            yield return p.Until(() => spire.MyOwner() == me, "the fourth orb", 15);
            Assert.Equal(1, me.numberOfSpires);
            // No Essence is left, so every one that reached the spire was used up.
            Assert.Empty(p.All<Essence>());

            // Income: paid every 1.2 s with one spire instead of 1.5 s (the game's clock is 16 ms a frame).
            yield return p.Until(() => (float)Play.FieldOf(me, "currencyTimer") == 0, "a payout", 3);
            // After a payout, frames are counted until the timer is back at zero. At 16 ms a
            // frame, 1.2 s is 75 frames, and 74 to 77 allows a frame of drift either way, while
            // the 1.5 s rate without a spire would be about 94 frames.
            int frames = 0;
            do { yield return 1; frames++; } while ((float)Play.FieldOf(me, "currencyTimer") != 0);
            Assert.InRange(frames, 74, 77);

            yield return p.SpiritTo(0, () => spire.MeRelative(me.MyOffset()));
            // A is pressed until the build menu opens; the build location must then be the spire
            // itself, not the capital.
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
            // Taking the first orb is not enough for a golem; the next wait needs a GolemOne to
            // appear.
            yield return p.Until(() => quarry.OrbColor(0) == me.myColor, "the first orb", 20);
            Assert.Empty(p.All<GolemOne>());
            yield return p.Until(() => p.All<GolemOne>().Any(), "a golem", 15);
            GolemOne golem = p.All<GolemOne>().Single();
            Assert.Same(me, golem.MyOwner());
            Assert.Equal(1, me.numberOfGolems);
            Assert.Empty(p.All<Essence>());
            // The spawn uses the orbs up, so GolemReady is false again.
            Assert.False(quarry.GolemReady());
        }

        [Fact]
        public void StartInAMatchGoesToTheMainMenuOnResumeWhichReturnsToTheSameMatch()
        {
            Play.Run(PauseAndResume);
        }

        static IEnumerable PauseAndResume(Play p)
        {
            yield return p.ToMatch();
            Player me = p.Side(0), computer = p.Side(1);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.One, Unit.Stance.Guard);
            // Start is pressed until the game shows the main menu, whose first choice reads
            // Resume.
            yield return p.PressTill(Buttons.Start, 0, () => p.State == "MainMenu", "the main menu");
            Menu menu = p.Menu("mainMenu");
            Assert.Equal("Resume", menu.getSelectedName());
            // A snapshot of the match clock, the build progress and the opponent's money, which
            // 120 frames on the menu must leave unchanged.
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
            // Only the first entities.Count entries are compared, so units made after resuming may
            // be appended without failing the test.
            Assert.Equal(entities, p.All<Entity>().Take(entities.Count));
            // Clock and build progress must both move again after resuming.
            yield return p.Until(() => (float)p["seconds"] > seconds && me.BuildPercentage() > built, "the match going on", 3);
        }

        [Fact]
        public void UnitsWithNoEnemyCapitalToGoForStandAndAMovingUnitKeepsItsPathThroughAnIdleAlly()
        {
            Play.Run(UnitRules);
        }

        static IEnumerable UnitRules(Play p)
        {
            yield return p.ToMatch();
            Vector2 at = new Vector2(400, 400);
            Unit moving = new SpringPrototypeOne(p.Game1, p.Side(0), at, Unit.Stance.Suicide);
            Unit idle = new SpringPrototypeOne(p.Game1, p.Side(0), at, Unit.Stance.Assault);
            foreach (Unit unit in new[] { moving, idle })
            {
                // An update with empty entity and projectile lists gives a unit no enemy capital
                // to go for, so each unit must stay where it was made.
                unit.Update(new GameTime(), new List<Entity>(), new List<Projectile>());
                Assert.Equal(at, unit.MyPosition());
            }
            moving.movementType = Unit.MovementType.Moving;
            object entities = p["Entities"];
            // Slide runs on a list holding only the two units. The match's own list is put back
            // right after, so later frames of the match see all of its entities again.
            Play.SetFieldOf(p.Game1, "Entities", new List<Entity> { moving, idle });
            p.Game1.Slide();
            Play.SetFieldOf(p.Game1, "Entities", entities);
            Assert.Equal(at, moving.MyPosition());
            // Both units start on the same point: the idle ally is pushed aside while the Moving
            // unit keeps its place.
            Assert.NotEqual(at, idle.MyPosition());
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
            // The Guard is built for side 1 and the Assault unit for side 0, so the only fight is
            // between these two units.
            yield return p.BuildAtCapital(1, Player.SelectedPrototype.One, Unit.Stance.Guard);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.Two, Unit.Stance.Assault);
            Unit guard = null, ninja = null;
            // Both units are caught by assignment inside the condition, because either one may
            // come out first.
            yield return p.Until(() => (guard = p.All<SummerPrototypeOne>().FirstOrDefault()) != null && (ninja = p.All<SpringPrototypeTwo>().FirstOrDefault()) != null, "both units", 15);
            yield return p.Until(() => guard.state == Unit.State.Dying, "the guard shot down", 20);
            // Lost hp on the attacker shows that the guard fired before dying.
            Assert.True(ninja.MyHp() < ninja.MyMaxHp(), "the guard shot back");
            Assert.Equal(1, me.unitsSlain);
            Assert.Equal(0, enemy.unitsSlain);
            // A Dying unit stays in the list briefly; this waits for the guard to be removed
            // before the attacker can target the capital.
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
            // The winner is stored as a Player.Controller value, and Player1 is the pad One side.
            Assert.Equal(Player.Controller.Player1, p["winner"]);
            Assert.Equal(1, me.unitsMade);
            Assert.Equal(0, enemy.unitsMade);
            float seconds = (float)p["seconds"];
            // Over ten seconds on the match clock shows that the capital fell to the unit's hits
            // rather than at once.
            Assert.True(seconds > 10, "the match lasted " + seconds + " s");
            yield return 60;
            // Sixty more frames on the game over screen must not move the match clock.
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
            // The stub's Guide keeps the trial on unless a test turns it off, so the flag is
            // cleared before the match starts.
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
            yield return p.ToMatch("Hard");
            Player me = p.Side(0), computer = p.Side(1);
            // Hard buys at once, paying the unit's cost only.
            yield return p.Until(() => computer.IsBuildingUnit(), "the computer's first build", 1);
            int chosen = computer.unitOptionsIndex;
            // The first build takes only the chosen unit's cost from 1000, so a unit costing c
            // leaves 1000 − c.
            Assert.Equal(1000 - computer.unitCost[chosen], computer.MyCurrency());

            // With money to spare it still buys nothing more until that unit is out.
            Play.SetFieldOf(computer, "currency", 5000);
            int money = 5000;
            Stopwatch clock = Stopwatch.StartNew();
            // Checked every frame until the first unit is out: money may rise with income but
            // never drop. The stopwatch limits this loop to 15 s of real time, because it does not
            // use Until.
            while (computer.unitsMade == 0)
            {
                Assert.True(computer.MyCurrency() >= money, "bought while building, " + money + " -> " + computer.MyCurrency());
                Assert.True(clock.Elapsed.TotalSeconds < 15, "no unit");
                money = computer.MyCurrency();
                yield return 1;
            }
            Unit first = p.Units(computer).Single();
            // Option index 3 is the Essence; any other index must give a unit whose type name ends
            // with One, Two or Three and which stands on Guard.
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
            yield return p.Until(() => (sent = p.Units(computer).FirstOrDefault(u => !u.isEssence && u.stance == Unit.Stance.Suicide)) != null, "a unit on Suicide", 25);
            int x = sent.Me().X;
            // The unit's X falling by more than 50 is taken as the unit heading for side 0's
            // capital.
            yield return p.Until(() => sent.Me().X < x - 50, "the unit going for the capital", 5);
        }
    }
}
