/*
 * Drives the game's menus with the virtual pads, each scenario a Play script run in its own game
 * process through Play.Run. The scripts move with Play.Choose and Play.Press and check selections
 * and private fields read by reflection. One scenario also feeds answers on standard input and
 * counts the prompts the game prints, and the last builds Menu objects directly to test their
 * selection rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Four_Corners.Tests
{
    /// <summary>The main menu's entries, each driven with the pads.</summary>
    public class MenuTests
    {
        [Fact]
        public void AOnAnotherPadJoinsAsPlayerTwoAndBGoesBackToTheSplashClearingBoth()
        {
            Play.Run(SecondPlayer);
        }

        static IEnumerable SecondPlayer(Play p)
        {
            yield return p.ToMainMenu();
            yield return p.Press(Buttons.A, pad: 1);
            Assert.Equal(PlayerIndex.Two, p["Player2ControllerIndex"]);
            Assert.Equal("MainMenu", p.State);
            // B on pad Two from the main menu goes back to the splash and clears both joined pads,
            // not just the second.
            yield return p.Press(Buttons.B, pad: 1);
            Assert.Equal("Splash", p.State);
            Assert.Null(p["Player1ControllerIndex"]);
            Assert.Null(p["Player2ControllerIndex"]);
        }

        [Fact]
        public void InstructionsPageForwardWithAAndBackWithBLeavingPastEitherEnd()
        {
            Play.Run(Instructions);
        }

        static IEnumerable Instructions(Play p)
        {
            yield return p.ToMainMenu();
            yield return p.Choose("Instructions");
            Assert.Equal("Instructions", p.State);
            // Pages start at index 0, so seven A presses reach index 7; B then steps back to 6, A
            // returns to 7, and one more A leaves the last page for the main menu.
            for (int page = 1; page < 8; page++)
                yield return p.Press(Buttons.A);
            Assert.Equal(7, p["instructionScreenIndex"]);
            yield return p.Press(Buttons.B);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A);
            Assert.Equal("MainMenu", p.State);
            // The main menu's selection is still on Instructions, so A re-enters and starts again
            // at page 0; A then B returns to 0, and B on page 0 leaves.
            yield return p.Press(Buttons.A);
            Assert.Equal(0, p["instructionScreenIndex"]);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.B);
            Assert.Equal("Instructions", p.State);
            yield return p.Press(Buttons.B);
            Assert.Equal("MainMenu", p.State);
        }

        [Fact]
        public void OptionsTurnOffMusicSoundEffectsAndGolemsAndMusicComesBackOn()
        {
            Play.Run(Options);
        }

        static IEnumerable Options(Play p)
        {
            // A default match on Level 1 has music playing and exactly one Quary, which the golems
            // option later removes.
            yield return p.ToMatch();
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Single(p.All<Quary>());
            // Choose reads the mainMenu field, so the pause screen's entries are found in that
            // same field.
            yield return p.Press(Buttons.Start);
            yield return p.Choose("Options");
            Assert.Equal("Options", p.State);
            // A, down, A, down, A toggles the first three option entries, which the asserts below
            // show are music, sound effects and golems.
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            Assert.False((bool)p["sound"]);
            // FieldOf given a Type reads a static field, so the flag is checked on the game
            // instance and as a static of Unit, Spire and Quary.
            foreach (object owner in new object[] { p.Game1, typeof(Unit), typeof(Spire), typeof(Quary) })
                Assert.False((bool)Play.FieldOf(owner, "soundEffects"), owner.ToString());
            Assert.False(Map.golems);
            yield return p.Press(Buttons.B);
            yield return p.Choose("Resume");
            // Thirty frames after resuming, the match plays on while the music stays paused
            // because it was switched off.
            yield return 30;
            Assert.Equal("Playing", p.State);
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            yield return p.Press(Buttons.Start);
            yield return p.Choose("New Game");
            // These three A presses take the new game through the difficulty, race and level
            // selects with their first entries; the golems setting carries over, so no Quary is
            // placed.
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A);
            Assert.Equal("Playing", p.State);
            Assert.Empty(p.All<Quary>());
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            yield return p.Press(Buttons.Start);
            yield return p.Choose("Options");
            // Choosing Background Music again turns it back on, but the music returns only after
            // the match resumes.
            yield return p.Choose("Background Music", "options");
            Assert.True((bool)p["sound"]);
            yield return p.Press(Buttons.B);
            yield return p.Choose("Resume");
            yield return p.Until(() => MediaPlayer.State == MediaState.Playing, "the music");
        }

        [Fact]
        public void CreditsScrollAndBReturns()
        {
            Play.Run(Credits);
        }

        static IEnumerable Credits(Play p)
        {
            yield return p.ToMainMenu();
            yield return p.Choose("Credits");
            Assert.Equal("Credits", p.State);
            // The credits offset must grow by at least one per frame, so 20 frames take it from
            // top to top + 20 or more.
            float top = (float)p["creditsOffset"];
            yield return 20;
            Assert.True((float)p["creditsOffset"] >= top + 20, "credits scrolled");
            yield return p.Press(Buttons.B);
            Assert.Equal("MainMenu", p.State);
        }

        [Fact]
        public void QuitAsksOnTheConsoleNoOrEmptyStaysAndYesEnds()
        {
            // The answers 2, empty and 1 are read in turn; ends is set because the final Yes exits
            // the game before the script finishes, which Play.Main reports with code 3.
            string printed = Play.Run(Quit, input: "2\n\n1\n", ends: true);
            // Asked three times: the game stayed after No and after the empty answer.
            Assert.Equal(3, printed.Split("Are you sure you want to completely exit Four Corners?").Length - 1);
        }

        static IEnumerable Quit(Play p)
        {
            yield return p.ToMainMenu();
            // Each round waits for the console prompt to close, then ten frames, so a game that
            // quit on No or on an empty answer would fail the MainMenu check.
            for (int answer = 0; answer < 3; answer++)
            {
                yield return p.Choose("Quit");
                yield return p.Until(() => !Guide.IsVisible, "the answer");
                yield return 10;
                Assert.Equal("MainMenu", p.State);
            }
        }

        [Fact]
        public void BuyGameBuysNothingSoLockedLevelsRacesAndDifficultiesCannotBeChosen()
        {
            Play.Run(BuyGame);
        }

        static IEnumerable BuyGame(Play p)
        {
            yield return p.ToMainMenu();
            // The purchase leaves the game in trial mode and back on the main menu, so locked
            // choices remain locked.
            yield return p.Choose("Buy Game");
            yield return 10;
            Assert.Equal("MainMenu", p.State);
            Assert.True(Guide.IsTrialMode);
            // Pad Two joins so that New Game leads to the game type select, letting the script
            // reach the race and level selects for both pads.
            yield return p.Press(Buttons.A, pad: 1);
            yield return p.Choose("New Game");
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.DPadUp);
            Assert.Equal("Easy", p.Menu("difficultySelect").getSelectedName());
            yield return p.Press(Buttons.B);
            yield return p.Choose("Two Player", "typeSelect");
            // Up from Spring lands on Summer and down returns to Spring.
            yield return p.Press(Buttons.DPadUp);
            Assert.Equal("Summer", p.Menu("raceSelect").getSelectedName());
            yield return p.Press(Buttons.DPadDown);
            Assert.Equal("Spring", p.Menu("raceSelect").getSelectedName());
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A, pad: 1);
            // Down on the level select stays on Level 1.
            yield return p.Press(Buttons.DPadDown);
            Assert.Equal("Level 1", p.Menu("levelSelect").getSelectedName());
            // Back to the races with both picks freed: the cursor was left on a locked one.
            yield return p.Press(Buttons.B);
            Assert.Equal("Autumn", p.Menu("raceSelect").getSelectedName());
            // Both pads press A while the cursor is on the locked Autumn, and neither race is
            // taken, so the race select stays open.
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A, pad: 1);
            Assert.Equal("RaceSelect", p.State);
            Assert.Null(p["Player1Race"]);
            Assert.Null(p["Player2Race"]);
        }

        [Fact]
        public void TurningTheTrialOffUnlocksLevelsRacesAndDifficultiesAndRemovesBuyGame()
        {
            Play.Run(TrialOff);
        }

        static IEnumerable TrialOff(Play p)
        {
            yield return p.ToMainMenu();
            // Up from the first entry wraps around to the last one, Quit.
            yield return p.Press(Buttons.DPadUp);
            Menu main = p.Menu("mainMenu");
            Assert.Equal("Quit", main.getSelectedName());
            Guide.IsTrialMode = false;
            // Two frames give the game time to react to the trial ending by dropping Buy Game from
            // the main menu.
            yield return 2;
            Assert.Equal(new[] { "New Game", "Instructions", "Options", "Credits", "Quit" }, Enumerable.Range(0, main.Count).Select(i => main[i]));
            // The selection was on the last entry as the entries were taken out: it stays in the menu.
            Assert.Equal("New Game", main.getSelectedName());
            yield return p.Press(Buttons.A);
            yield return p.Choose("Hard", "difficultySelect");
            Assert.Equal("RaceSelect", p.State);
            yield return p.Choose("Winter", "raceSelect");
            Assert.Equal("LevelSelect", p.State);
            yield return p.Choose("Level 5", "levelSelect");
            Assert.Equal("Playing", p.State);
            // Level 5 and Hard, which trial mode locks, are now accepted and reach the match's
            // level and difficulty fields.
            Assert.Equal(5, p["level"]);
            Assert.Equal("Hard", p["difficulty"]);
            Assert.Equal(Player.Race.Winter, p.Side(0).race);
        }

        [Fact]
        public void MenusStepOverSpacersBothWaysKeepEachItemsTextureAndBearUnknownOrAllBlockedNames()
        {
            Play.Run(MenuLists);
        }

        static IEnumerable MenuLists(Play p)
        {
            // One frame runs first so the game is started and its content can be loaded before
            // Menu objects are built.
            yield return 1;
            // A name with no texture and a spacer ("") before a textured item, and a spacer last.
            Menu menu = new Menu(p.Game1);
            foreach (string name in new[] { "No Files Found", "", "Quit", "" })
                menu.addMenuItem(name, Vector2.Zero);
            // The Quit item's texture must be the same instance the ContentManager returns for
            // that asset, which caches repeated loads.
            Assert.Same(p.Game1.Content.Load<Texture2D>("Menu/MainMenu/Quit"), ((List<Texture2D>)Play.FieldOf(menu, "menuTextures"))[2]);
            GameTime time = new GameTime();
            // From index 0, selectPrev wraps past the trailing spacer to Quit; a second step skips
            // the spacer at index 1 to No Files Found.
            menu.selectPrev();
            menu.Update(time);
            Assert.Equal("Quit", menu.getSelectedName());
            menu.selectPrev();
            menu.Update(time);
            Assert.Equal("No Files Found", menu.getSelectedName());
            // A step back and then forward before one Update leaves the selection where it was.
            menu.selectPrev();
            menu.selectNext();
            menu.Update(time);
            Assert.Equal("No Files Found", menu.getSelectedName());
            // Removing a name the menu lacks leaves all four items, spacers included.
            menu.removeMenuItem("Credits");
            Assert.Equal(4, menu.Count);

            Menu blocked = new Menu(p.Game1);
            blocked.addMenuItem("Easy", Vector2.Zero);
            blocked.addMenuItem("Hard", Vector2.Zero);
            // With every entry listed in ucanttouchthis, selectPrev still leaves a name selected
            // instead of failing.
            blocked.ucanttouchthis.AddRange(new[] { "Easy", "Hard" });
            blocked.selectPrev();
            Assert.Equal("Hard", blocked.getSelectedName());
        }
    }
}
