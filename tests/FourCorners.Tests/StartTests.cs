/*
 * Drives a scripted Play session from Title through Splash to MainMenu and checks which gamepad
 * becomes player one.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Four_Corners.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleGoesToSplashAndAOnAPadReachesMainMenuWithThatPadAsPlayerOne()
        {
            Play.Run(Script);
        }

        static IEnumerable Script(Play p)
        {
            Assert.Equal("Title", p.State);
            yield return p.Until(() => p.State == "Splash", "the splash");
            yield return p.Press(Buttons.A, pad: 1);
            Assert.Equal("MainMenu", p.State);
            // Pad 1 maps to PlayerIndex.Two, so pad numbers here count from zero.
            Assert.Equal(PlayerIndex.Two, p["Player1ControllerIndex"]);
            // Only the pressing pad is claimed.
            Assert.Null(p["Player2ControllerIndex"]);
        }
    }
}
