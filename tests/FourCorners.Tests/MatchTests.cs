/*
 * Plays whole matches from the title screen: each [Fact] hands a static iterator to Play.Run,
 * which runs it in its own game process one step per frame. The iterators yield frame counts to
 * wait, or nested Play scripts (Press, Hold, Until, SpiritTo, BuildAtCapital) that feed the
 * virtual pads and wait until the game has read them. The assertions between yields read the
 * game's private fields through reflection, so each one checks the state reached after the
 * preceding input was seen. The partial Play class at the end adds readers for the projectile
 * list, the match clock and the overlay's order costs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Four_Corners.Tests
{
    public class MatchTests
    {
        [Fact]
        public void OnePlayerMatchStartsAgainstTheComputerOnAnotherRace()
        {
            // Play.Run fails the test unless the game process exits with code 0, which happens
            // only when this script runs to its end; a failed assertion or a timeout inside the
            // script ends the game with code 1.
            Play.Run(OnePlayer);
        }

        static IEnumerable OnePlayer(Play p)
        {
            yield return p.ToMainMenu();
            // With only pad One joined, A on the main menu leads straight to the difficulty
            // select, where the two-player script instead meets the game type select.
            yield return p.Press(Buttons.A);
            Assert.Equal("DifficultySelect", p.State);
            yield return p.Press(Buttons.A);
            Assert.Equal("RaceSelect", p.State);
            // The race cursor starts on Spring (the two-player match confirms it unmoved as
            // Spring), so one step down picks Summer, as asserted below.
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            Assert.Equal("LevelSelect", p.State);
            yield return p.Press(Buttons.A);
            Assert.Equal("Playing", p.State);
            Assert.Equal(Game1.GameType.OnePlayer, p.Game1.gameType);
            Assert.Equal(Player.Race.Summer, p.Side(0).race);
            Assert.Equal(Player.Controller.Computer, p.Side(1).ID());
            Assert.NotEqual(Player.Race.Summer, p.Side(1).race);
            Assert.Contains(p.Side(0).MyCapital(), p.All<Entity>());
            Assert.Contains(p.Side(1).MyCapital(), p.All<Entity>());
            // Thirty more frames show the match keeps running rather than ending or pausing right
            // after it starts.
            yield return 30;
            Assert.Equal("Playing", p.State);
        }

        [Fact]
        public void TwoPlayerMatchGivesEachPadItsOwnSide()
        {
            Play.Run(TwoPlayer);
        }

        static IEnumerable TwoPlayer(Play p)
        {
            yield return p.ToMainMenu();
            // A on pad Two at the main menu joins it as player 2, which is why pad One's A then
            // offers the game type select.
            yield return p.Press(Buttons.A, pad: 1);
            Assert.Equal(PlayerIndex.Two, p["Player2ControllerIndex"]);
            yield return p.Press(Buttons.A);
            Assert.Equal("GameTypeSelect", p.State);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            Assert.Equal("RaceSelect", p.State);
            // Both pads confirm a race in turn without moving the cursor, and the asserts below
            // show pad One got Spring and pad Two Summer.
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A, pad: 1);
            Assert.Equal("LevelSelect", p.State);
            yield return p.Press(Buttons.A, pad: 1);
            Assert.Equal("Playing", p.State);
            Assert.Equal(Game1.GameType.TwoPlayer, p.Game1.gameType);
            Assert.Equal(Player.Race.Spring, p.Side(0).race);
            Assert.Equal(Player.Race.Summer, p.Side(1).race);
            Assert.Equal(Player.Controller.Player2, p.Side(1).ID());

            // Both spirits are recorded so that each Hold can check that only the spirit of the
            // pad being driven moved.
            Vector2 one = p.Side(0).MySpirit().MyPosition(), two = p.Side(1).MySpirit().MyPosition();
            yield return p.Hold(1, 0, 20, pad: 1);
            Assert.Equal(one, p.Side(0).MySpirit().MyPosition());
            Assert.True(p.Side(1).MySpirit().MyPosition().X > two.X + 50, "pad Two moves player 2's spirit");
            two = p.Side(1).MySpirit().MyPosition();
            // A stick Y of -1 is expected to raise the spirit's Y because screen Y grows
            // downwards, so pulling down moves it down the screen.
            yield return p.Hold(0, -1, 10);
            Assert.Equal(two, p.Side(1).MySpirit().MyPosition());
            Assert.True(p.Side(0).MySpirit().MyPosition().Y > one.Y + 50, "pad One moves player 1's spirit");
            // A is held rather than pressed, since the spiral script below shows the map view
            // closes once A is let go; it is released at the end so the pad is not left down.
            p.Pads[1].Set(Buttons.A, true);
            yield return p.Until(() => p.Side(1).state == Player.State.ViewMap, "player 2's map view");
            Assert.Equal(Player.State.Alive, p.Side(0).state);
            p.Pads[1].Set(Buttons.A, false);
        }

        [Fact]
        public void AMatchWhoseWindowLosesFocusStaysPausedUntilTheFocusComesBack()
        {
            Play.Run(FocusLost);
        }

        static IEnumerable FocusLost(Play p)
        {
            yield return p.ToMatch();
            // Game1's Platform object is reached by reflection so that its IsActive setter can
            // report the window as unfocused without the operating system taking focus away.
            object platform = Play.FieldOf(p.Game1, "Platform");
            PropertyInfo active = platform.GetType().GetProperty("IsActive");
            active.SetValue(platform, false);
            // The match clock is read before the ten paused frames, and it must be unchanged after
            // them.
            float seconds = p.GameSeconds;
            for (int frame = 0; frame < 10; frame++)
            {
                yield return 1;
                Assert.Equal("Paused", p.State);
            }
            Assert.Equal(seconds, p.GameSeconds);
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            active.SetValue(platform, true);
            // Until polls because the match and the music may take some frames to resume once
            // IsActive is true again.
            yield return p.Until(() => p.State == "Playing" && MediaPlayer.State == MediaState.Playing, "the match and its music again");
        }

        [Fact]
        public void StickMovesTheSpiritAndScrollsAtTheEdgeAndHeldAShowsTheMap()
        {
            Play.Run(SpiritAndCamera);
        }

        static IEnumerable SpiritAndCamera(Play p)
        {
            yield return p.ToMatch();
            // The offset is the view's scroll; the first short move must not change it, so
            // scrolling starts only near the edge.
            Vector2 start = p.Side(0).MySpirit().MyPosition(), offset = p.Side(0).MyOffset();
            yield return p.Hold(1, 0, 10);
            Assert.True(p.Side(0).MySpirit().MyPosition().X > start.X + 50, "the spirit moves right");
            Assert.Equal(offset, p.Side(0).MyOffset());
            // After 120 more updates of pushing right, the view must have scrolled (offset X falls
            // by over 100) while the spirit's X stays below 1024.
            yield return p.Hold(1, 0, 120);
            Assert.True(p.Side(0).MyOffset().X < offset.X - 100, "the view scrolls at the right edge");
            Assert.True(p.Side(0).MySpirit().MyPosition().X < 1024, "the spirit stays in view");

            p.Pads[0].Set(Buttons.A, true);
            yield return p.Until(() => p.Side(0).state == Player.State.ViewMap, "the map view");
            // Ten more frames with A still held check that the map view lasts as long as the
            // button does, not for a single frame.
            yield return 10;
            Assert.Equal(Player.State.ViewMap, p.Side(0).state);
            p.Pads[0].Set(Buttons.A, false);
            yield return p.Until(() => p.Side(0).state == Player.State.Alive, "the map view to close");
        }

        [Fact]
        public void CapitalBuildMenuBuildsWhatCanBeAffordedAfterItsBuildTime()
        {
            Play.Run(Building);
        }

        static IEnumerable Building(Play p)
        {
            yield return p.ToMatch();
            Player me = p.Side(0);
            // The capital's rectangle is made screen-relative with the player's offset so that
            // SpiritTo can compare it with the spirit's on-screen centre.
            yield return p.SpiritTo(0, () => me.MyCapital().MeRelative(me.MyOffset()));
            yield return p.Press(Buttons.A);
            Assert.Equal(Player.State.Menu, me.state);
            yield return p.Press(Buttons.B);
            Assert.Equal(Player.State.Alive, me.state);
            yield return p.Press(Buttons.A);
            Assert.Equal(Player.State.Menu, me.state);

            // Sensei on Guard costs 790 + 300, more than 1000 (1079 after a payout).
            yield return p.Hold(1, 0, 3);
            // Two stick pulls of three updates each move the build choice two options to the
            // right, onto prototype Three.
            yield return p.Hold(1, 0, 3);
            Assert.Equal(Player.SelectedPrototype.Three, me.unitOptions[me.unitOptionsIndex]);
            // Currency is forced to 1000, below the price in the comment above, so the A press
            // must be refused.
            Play.SetFieldOf(me, "currency", 1000);
            int money = me.MyCurrency();
            yield return p.Press(Buttons.A);
            Assert.False(me.IsBuildingUnit());
            Assert.Equal(Player.State.Menu, me.state);
            // The lower bound shows nothing was spent; the upper bound allows for one 79-coin
            // payout arriving during the press.
            Assert.InRange(me.MyCurrency(), money, money + 79);

            // The Essence takes the Essence missions: Infiltrate (Move) first, at no cost.
            yield return p.Hold(1, 0, 3);
            Assert.Equal(Player.SelectedPrototype.Essence, me.unitOptions[me.unitOptionsIndex]);
            Assert.Equal(Unit.Stance.Move, me.selectedStance[me.selectedStanceIndex]);
            money = me.MyCurrency();
            yield return p.Press(Buttons.A);
            Assert.True(me.IsBuildingUnit());
            Assert.Equal(Player.State.Alive, me.state);
            // The Essence costs 400 with the free mission, so from 1000 the spend reads 400, or
            // 321 if a payout of 79 lands during the press.
            Assert.InRange(money - me.MyCurrency(), 400 - 79, 400);

            float built = p.GameSeconds;
            yield return p.Until(() => p.Units(me).Any(), "the Essence", 20);
            // Build time is measured on the match clock, not the wall clock: the unit must appear
            // between 4.5 and 5.2 game seconds after the order.
            Assert.InRange(p.GameSeconds - built, 4.5f, 5.2f);
            Unit essence = p.Units(me).Single();
            Assert.IsType<Essence>(essence);
            Assert.Equal(Unit.Stance.Move, essence.stance);
        }

        [Fact]
        public void DPadOrdersPutAllUnitsOnAssaultGuardSuicideAtTheirCost()
        {
            Play.Run(GlobalOrders);
        }

        static IEnumerable GlobalOrders(Play p)
        {
            yield return p.ToMatch();
            Player me = p.Side(0);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.One, Unit.Stance.Guard);
            yield return p.Until(() => p.Units(me).Any(), "the first unit", 20);
            Unit unit = p.Units(me).Single();

            // Each tuple holds the D-pad button, the stance it orders and its cost, tried in the
            // order Suicide, Guard, Assault on the single unit.
            foreach (var order in new[] { (Buttons.DPadRight, Unit.Stance.Suicide, 250), (Buttons.DPadLeft, Unit.Stance.Guard, 300), (Buttons.DPadDown, Unit.Stance.Assault, 500) })
            {
                yield return p.Until(() => me.MyCurrency() >= order.Item3, "money for " + order.Item2, 20);
                // The cost shown on the overlay must match the amount the press is then checked to
                // deduct.
                Assert.Equal(order.Item3, p.Shown(me, order.Item2));
                int money = me.MyCurrency();
                yield return p.Press(order.Item1);
                Assert.Equal(order.Item2, unit.stance);
                Assert.InRange(money - me.MyCurrency(), order.Item3 - 79, order.Item3);
            }
        }

        [Fact]
        public void YPossessesAnOwnUnitThatMovesShootsTakesAMissionAndSpreadsTheAura()
        {
            Play.Run(Possession);
        }

        static IEnumerable Possession(Play p)
        {
            yield return p.ToMatch();
            Player me = p.Side(0);
            yield return p.BuildAtCapital(0, Player.SelectedPrototype.One, Unit.Stance.Guard);
            yield return p.Until(() => p.Units(me).Any(), "the first unit", 20);
            Unit unit = p.Units(me).Single();
            // The unit's rectangle is made screen-relative so that the spirit is steered on top of
            // it before Y is pressed.
            yield return p.SpiritTo(0, () => unit.MeRelative(me.MyOffset()));
            yield return p.Press(Buttons.Y);
            Assert.Equal(Player.State.Possessing, me.state);
            Assert.Same(unit, me.MyPossessedUnit());
            // The unit's state is checked only once possessTimer reaches 1, which is when this
            // script treats possession as complete.
            yield return p.Until(() => me.possessTimer >= 1, "the possession");
            Assert.Equal(Unit.State.Possessed, unit.state);
            Assert.True(unit.AffectedBySpringAura, "the Spring aura acts around the possessed unit");

            Vector2 at = unit.MyPosition();
            yield return p.Hold(0, -1, 20);
            Assert.True(unit.MyPosition().Y > at.Y + 30, "the stick moves the unit");
            p.Pads[0].Set(Buttons.B, true);
            // B is held until a projectile whose sourceUnit is the possessed unit exists.
            yield return p.Until(() => p.Projectiles.Any(shot => shot.sourceUnit == unit), "a shot");
            p.Pads[0].Set(Buttons.B, false);

            yield return p.Press(Buttons.A);
            Assert.Equal(Player.State.UnitMenu, me.state);
            // One short pull left moves the mission choice onto Suicide, as the stance asserted
            // after the press shows.
            yield return p.Hold(-1, 0, 3);
            yield return p.Until(() => me.MyCurrency() >= 250, "money for Suicide", 10);
            int money = me.MyCurrency();
            yield return p.Press(Buttons.A);
            Assert.Equal(Unit.Stance.Suicide, unit.stance);
            Assert.Equal(Player.State.Possessing, me.state);
            Assert.InRange(money - me.MyCurrency(), 250 - 79, 250);

            // A second Y releases the unit, and Until waits for the player to return to Alive
            // before the release is checked.
            yield return p.Press(Buttons.Y);
            yield return p.Until(() => me.state == Player.State.Alive, "the release");
            Assert.Null(me.MyPossessedUnit());
            Assert.Equal(Unit.State.Alive, unit.state);
            Assert.False(unit.AffectedBySpringAura);
        }
    }

    public partial class Play
    {
        public List<Projectile> Projectiles { get { return (List<Projectile>)this["projectiles"]; } }
        /// <summary>
        /// Minutes are an int and seconds a float, so 2 minutes and 3.5 seconds read as 123.5.
        /// </summary>
        public float GameSeconds { get { return (int)this["minutes"] * 60 + (float)this["seconds"]; } }

        /// <summary>The cost of a global order as the player's overlay shows it.</summary>
        public int Shown(Player player, Unit.Stance stance)
        {
            // Assault and Guard map to their own fields, and any other stance reads
            // suicideCalCost.
            return (int)FieldOf(player, stance == Unit.Stance.Assault ? "assaultCalCost" : stance == Unit.Stance.Guard ? "guardCalCost" : "suicideCalCost");
        }
    }
}
