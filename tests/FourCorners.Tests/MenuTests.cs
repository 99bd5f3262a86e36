using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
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
            yield return Choose(p, "Instructions");
            Assert.Equal("Instructions", p.State);
            for (int page = 1; page < 8; page++)
                yield return p.Press(Buttons.A);
            Assert.Equal(7, p["instructionScreenIndex"]);
            yield return p.Press(Buttons.B);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A);
            Assert.Equal("MainMenu", p.State);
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
            yield return p.ToMatch();
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Single(Quarries(p));
            yield return p.Press(Buttons.Start);
            yield return Choose(p, "Options");
            Assert.Equal("Options", p.State);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            Assert.False(Flag(p, typeof(Game1), "sound"));
            foreach (Type owner in new[] { typeof(Game1), typeof(Unit), typeof(Spire), typeof(Quary) })
                Assert.False(Flag(p, owner, "soundEffects"), owner.Name);
            Assert.False(Map.golems);
            yield return p.Press(Buttons.B);
            yield return Choose(p, "Resume");
            yield return 30;
            Assert.Equal("Playing", p.State);
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            yield return p.Press(Buttons.Start);
            yield return Choose(p, "New Game");
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A);
            Assert.Equal("Playing", p.State);
            Assert.Empty(Quarries(p));
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            yield return p.Press(Buttons.Start);
            yield return Choose(p, "Options");
            yield return Choose(p, "Background Music", "options");
            Assert.True(Flag(p, typeof(Game1), "sound"));
            yield return p.Press(Buttons.B);
            yield return Choose(p, "Resume");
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
            yield return Choose(p, "Credits");
            Assert.Equal("Credits", p.State);
            float top = (float)p["creditsOffset"];
            yield return 20;
            Assert.True((float)p["creditsOffset"] >= top + 20, "credits scrolled");
            yield return p.Press(Buttons.B);
            Assert.Equal("MainMenu", p.State);
        }

        [Fact]
        public void QuitAsksOnTheConsoleNoOrEmptyStaysAndYesEnds()
        {
            string printed = Play.Run(Quit, input: "2\n\n1\n", ends: true);
            // Asked three times: the game stayed after No and after the empty answer.
            Assert.Equal(3, printed.Split("Are you sure you want to completely exit Four Corners?").Length - 1);
        }

        static IEnumerable Quit(Play p)
        {
            yield return p.ToMainMenu();
            for (int answer = 0; answer < 3; answer++)
            {
                yield return Choose(p, "Quit");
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
            yield return Choose(p, "Buy Game");
            yield return 10;
            Assert.Equal("MainMenu", p.State);
            Assert.True(Guide.IsTrialMode);
            yield return p.Press(Buttons.A, pad: 1);
            yield return Choose(p, "New Game");
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.DPadUp);
            Assert.Equal("Easy", Menu(p, "difficultySelect").getSelectedName());
            yield return p.Press(Buttons.B);
            yield return Choose(p, "Two Player", "typeSelect");
            yield return p.Press(Buttons.DPadUp);
            Assert.Equal("Summer", Menu(p, "raceSelect").getSelectedName());
            yield return p.Press(Buttons.DPadDown);
            Assert.Equal("Spring", Menu(p, "raceSelect").getSelectedName());
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.A, pad: 1);
            yield return p.Press(Buttons.DPadDown);
            Assert.Equal("Level 1", Menu(p, "levelSelect").getSelectedName());
            // Back to the races with both picks freed: the cursor was left on a locked one.
            yield return p.Press(Buttons.B);
            Assert.Equal("Autumn", Menu(p, "raceSelect").getSelectedName());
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
            Guide.IsTrialMode = false;
            yield return 2;
            Menu main = Menu(p, "mainMenu");
            Assert.Equal(new[] { "New Game", "Instructions", "Options", "Credits", "Quit" }, Enumerable.Range(0, main.Count).Select(i => main[i]));
            yield return p.Press(Buttons.A);
            yield return Choose(p, "Hard", "difficultySelect");
            Assert.Equal("RaceSelect", p.State);
            yield return Choose(p, "Winter", "raceSelect");
            Assert.Equal("LevelSelect", p.State);
            yield return Choose(p, "Level 5", "levelSelect");
            Assert.Equal("Playing", p.State);
            Assert.Equal(5, p["level"]);
            Assert.Equal("Hard", p["difficulty"]);
            Assert.Equal(Player.Race.Winter, ((Player)p["player1"]).race);
        }

        static Menu Menu(Play p, string field) { return (Menu)p[field]; }

        /// <summary>Steps down the menu with the D-pad to the entry, then presses A.</summary>
        static IEnumerable Choose(Play p, string entry, string menu = "mainMenu")
        {
            for (int i = 0; i < 10 && Menu(p, menu).getSelectedName() != entry; i++)
                yield return p.Press(Buttons.DPadDown);
            Assert.True(entry == Menu(p, menu).getSelectedName(), "no " + entry + " in " + menu + "; state " + p.State);
            yield return p.Press(Buttons.A);
        }

        static bool Flag(Play p, Type owner, string field)
        {
            FieldInfo f = owner.GetField(field, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            return (bool)f.GetValue(f.IsStatic ? null : p.Game1);
        }

        static List<Quary> Quarries(Play p) { return ((List<Entity>)p["Entities"]).OfType<Quary>().ToList(); }
    }
}
