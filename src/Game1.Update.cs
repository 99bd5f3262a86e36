/*
 * Advances the game by one frame. It first reacts to an unplugged pad, to the window losing focus,
 * to a trial copy becoming a full one and to a capital falling. It then runs at most one branch of
 * a chain keyed on gameState. Most screen branches read the assigned pads, count a button only
 * when it is down now and was up in the stored old state, act on the menu selection, and copy the
 * new states into player1OldState and player2OldState for the next frame. The Splash branch
 * assigns Player1ControllerIndex and the MainMenu branch may claim Player2ControllerIndex; the
 * later screens read Player1ControllerIndex.Value, so they rely on Splash having run first. The
 * ucanttouchthis lists on the select menus act as lock lists that the trial setup, the faction
 * picks and the back steps add to and remove from.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;


namespace Four_Corners
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once per frame as a single state machine on gameState; each menu branch reads the pads,
        /// compares against the previous frame's state for edge-triggered presses, and stores the
        /// new state as old at the end.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {

            // Player1ControllerIndex stays null until a pad presses A on the splash screen, so
            // this check starts only after that. While player 1's pad stays unplugged, every frame
            // forces MainMenu. Resume is offered only once a map exists (curMap set) and only if
            // the menu lacks it, so repeated frames never add a second one.
            if (Player1ControllerIndex != null && !GamePad.GetState(Player1ControllerIndex.Value).IsConnected)
            {
                gameState = GameState.MainMenu;
                if (!mainMenu.HasResume && curMap != null)
                {
                    mainMenu.addMenuItemToFront("Resume", menuStartPosition);
                }
            }
            // A lost second pad interrupts play only in a two-player game; in one-player mode a
            // pad that joined through the menu can be unplugged with no effect.
            if (Player2ControllerIndex != null && !GamePad.GetState(Player2ControllerIndex.Value).IsConnected)
            {
                if (gameType == GameType.TwoPlayer)
                {
                    gameState = GameState.MainMenu;
                    if (!mainMenu.HasResume && curMap != null)
                    {
                        mainMenu.addMenuItemToFront("Resume", menuStartPosition);
                    }
                }
            }
            // When the window loses focus, the current state is saved in beforeGuide before
            // switching to Paused, and the check against Paused keeps a later frame from
            // overwriting the saved state with Paused itself. Play goes on once the window is
            // active again and the guide is gone.
            if (!base.IsActive && gameState != GameState.Paused)
            {
                beforeGuide = gameState;
                gameState = GameState.Paused;
                // MediaPlayer.GameHasControl is false while the user plays their own music through
                // the system, and the game leaves that playback alone.
                if (MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Pause();
                }
            }
            else if (base.IsActive && !Guide.IsVisible && gameState == GameState.Paused)
            {
                // The music is not restarted here; when the restored state is Playing, the Playing
                // branch below resumes it in this same call if sound is on.
                gameState = beforeGuide;
            }
            // Runs on the first frame after a trial copy becomes a full one. Clearing trial stops
            // it from running again, and the levels, factions and difficulties held in the lock
            // lists for the trial are taken out.
            if (trial && !Guide.IsTrialMode)
            {
                trial = false;
                levelSelect.ucanttouchthis.Remove("Level 2");
                levelSelect.ucanttouchthis.Remove("Level 3");
                levelSelect.ucanttouchthis.Remove("Level 4");
                levelSelect.ucanttouchthis.Remove("Level 5");
                levelSelect.ucanttouchthis.Remove("Level 6");
                raceSelect.ucanttouchthis.Remove("Autumn");
                raceSelect.ucanttouchthis.Remove("Winter");
                difficultySelect.ucanttouchthis.Remove("Medium");
                difficultySelect.ucanttouchthis.Remove("Hard");
                // The entries after "Buy Game" are taken out and added back so they close the gap;
                // "Buy Game" sat right after "New Game", so the others move up one step each.
                mainMenu.removeMenuItem("Buy Game");
                mainMenu.removeMenuItem("Instructions");
                mainMenu.removeMenuItem("Options");
                mainMenu.removeMenuItem("Credits");
                mainMenu.removeMenuItem("Quit");
                // removeMenuItem leaves the position list as it was, so each entry added back takes
                // the old slot one step above its own (Instructions at menuStartPosition.Y + 100);
                // the positions passed below are stored past the item count and not drawn.
                mainMenu.addMenuItem("Instructions", new Vector2(menuStartPosition.X, menuStartPosition.Y + 3 * menuItemSeparation));
                mainMenu.addMenuItem("Options", new Vector2(menuStartPosition.X, menuStartPosition.Y + 4 * menuItemSeparation));
                mainMenu.addMenuItem("Credits", new Vector2(menuStartPosition.X, menuStartPosition.Y + 5 * menuItemSeparation));
                mainMenu.addMenuItem("Quit", new Vector2(menuStartPosition.X, menuStartPosition.Y + 6 * menuItemSeparation));
            }
            // Player 1's capital is tested first, so if both capitals reach 0 hp in the same
            // frame, player 2 is named winner. The new state takes effect in this same call,
            // because the chain below then runs the GameOver branch.
            if (gameState == GameState.Playing)
            {
                if (player1.MyCapital().MyHp() <= 0)
                {
                    winner = player2.ID();
                    gameState = GameState.GameOver;
                }
                else if (player2.MyCapital().MyHp() <= 0)
                {
                    winner = player1.ID();
                    gameState = GameState.GameOver;
                }
            }
            //handle playing background music
            if (gameState == GameState.Playing)
            {
                if (MediaPlayer.GameHasControl)
                {
                    // Music paused by the menu or by losing focus resumes here only while sound is
                    // on; with Background Music switched off in Options it stays paused.
                    if (MediaPlayer.State == MediaState.Paused && sound == true)
                    {
                        MediaPlayer.Resume();
                    }
                    else if (MediaPlayer.State == MediaState.Stopped && gameState == GameState.Playing && sound == true && MediaPlayer.State != MediaState.Playing)
                    {
                        // When nothing is playing, the current map's song starts again from the
                        // top. The game loop does not wait for playback to report Playing; while
                        // it still reports Stopped, a later frame asks for the song again.
                        MediaPlayer.Play(curMap.song());
                    }
                }
                // The weather effects advance on every Playing frame, including the one on which
                // Start opens the menu.
                snow.Update(gameTime);
                fallingLeaves.Update(gameTime);
                // Player 1's Value is read without a null check, since the Splash branch sets it
                // before any path leads here. In one-player mode player2NewState copies player 1's
                // state, so the either-player test below sees the same pad twice and needs no
                // special case.
                this.player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (gameType == GameType.TwoPlayer)
                {
                    this.player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    this.player2NewState = this.player1NewState;
                }
                // Start counts while held, not only when newly pressed, and this branch itself
                // does not copy the new states into the old ones. Entering the menu from here puts
                // the cursor on Resume, so a single A returns to the match.
                if (this.player1NewState.IsButtonDown(Buttons.Start) || this.player2NewState.IsButtonDown(Buttons.Start))
                {
                    gameState = GameState.MainMenu;
                    if (!mainMenu.HasResume)
                    {
                        mainMenu.addMenuItemToFront("Resume", menuStartPosition);
                    }
                    // The walk ends only because the lines above guarantee a Resume item exists;
                    // it steps backwards from wherever the cursor was until the item named Resume
                    // is selected.
                    while (mainMenu.getSelectedName() != "Resume")
                    {
                        mainMenu.selectPrev();
                    }
                }
                else
                {
                    // In-match input and simulation are handed to PlayingUpdate, which is skipped
                    // on any frame where Start is held.
                    PlayingUpdate(gameTime);
                }
            }
            else if (gameState == GameState.GameOver)
            {
                // blockTimer counts seconds in a loop. Each frame adds the millisecond part of the
                // elapsed time divided by 1000, and once past 1.5 it drops back to 0. At 16 ms per
                // frame that is 0.016 a frame, so it passes 1.5 on frame 94 (1.504) and starts
                // over.
                blockTimer += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                if (blockTimer > 1.5)
                {
                    blockTimer = 0.0f;
                }
                // No old state is kept on this screen, so Start counts as long as it is held. A
                // second pad is read only in two-player mode; otherwise g2State repeats pad one.
                GamePadState g1State = GamePad.GetState(Player1ControllerIndex.Value);
                GamePadState g2State;
                if (gameType == GameType.TwoPlayer)
                {
                    g2State = GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    g2State = g1State;
                }
                // Leaving the result screen puts the cursor on Resume, in the same way as the
                // Start handling during play.
                if (g1State.IsButtonDown(Buttons.Start) || g2State.IsButtonDown(Buttons.Start))
                {
                    gameState = GameState.MainMenu;
                    if (!mainMenu.HasResume)
                    {
                        mainMenu.addMenuItemToFront("Resume", menuStartPosition);
                    }
                    while (mainMenu.getSelectedName() != "Resume")
                    {
                        mainMenu.selectPrev();
                    }
                }
            }

            else if (gameState == GameState.MainMenu)
            {
                // Music pauses while the menu is shown; only the Playing branch resumes it.
                if (MediaPlayer.State == MediaState.Playing)
                {
                    MediaPlayer.Pause();
                }
                // The value is read only when not null. 0 is the position of Yes in the button
                // list given to the exit message box below, so the game ends after that answer
                // comes back.
                if (exitConfirmationResult != null && exitConfirmationResult.Value == 0)
                {
                    this.Exit();
                }
                // Any pad can join as player 2 by pressing A while the menu is shown, except
                // player 1's own pad. The slot is filled once, because after that
                // Player2ControllerIndex is no longer null. If two new pads press in the same
                // frame, the lower index takes the slot, since the null check fails for the rest.
                for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                {
                    if (GamePad.GetState(p).Buttons.A == ButtonState.Pressed)
                    {
                        if (Player2ControllerIndex == null && (!Player1ControllerIndex.HasValue || Player1ControllerIndex.Value != p))
                        {
                            Player2ControllerIndex = p;
                            // Storing the joining pad's current state as its old state means its A
                            // is down in both states this frame, so the press that joined is not
                            // also read as a menu choice.
                            player2OldState = GamePad.GetState(Player2ControllerIndex.Value);
                        }
                    }
                }
                mainMenu.Update(gameTime);
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    // With no second pad, both of player 2's states are set to player 1's, so each
                    // either-player test below reduces to player 1 alone. The old state is copied
                    // too; otherwise the edge test would compare player 1's new state with a stale
                    // player-2 state.
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                // Down is tested before up in one if/else, so if both are newly pressed in one
                // frame, only the move down happens. The D-pad and the left stick count the same.
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) || (player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown)))
                {
                    mainMenu.selectNext();
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)) || (player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp)))
                {
                    mainMenu.selectPrev();
                    PlayMenuClick();
                }
                // Player 1's A is handled first; player 2's A is looked at only when player 1 did
                // not newly press A this frame.
                if (player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A))
                {
                    // In two-player mode player 1's choice is taken only while the second pad is
                    // assigned and connected; in one-player mode it is always taken.
                    if ((gameType == GameType.TwoPlayer && Player2ControllerIndex.HasValue && GamePad.GetState(Player2ControllerIndex.Value).IsConnected) || gameType == GameType.OnePlayer)
                    {
                        if (mainMenu.getSelectedName() == "Resume")
                        {
                            gameState = GameState.Playing;
                        }
                        else if (mainMenu.getSelectedName() == "Options")
                        {
                            gameState = GameState.Options;
                        }
                        else if (mainMenu.getSelectedName() == "Credits")
                        {
                            gameState = GameState.Credits;
                            creditsOffset = 0.0f;
                        }
                        else if (mainMenu.getSelectedName() == "Quit")
                        {
                            // The box opens on player 1's pad with Yes at index 0 and No at index
                            // 1, and the focus index 1 starts the cursor on No. ConfirmExit is the
                            // callback, and the exit check near the top of this branch acts once
                            // exitConfirmationResult holds 0.
                            List<String> buttons = new List<String>();
                            buttons.Add("Yes");
                            buttons.Add("No");
                            try
                            {
                                Guide.BeginShowMessageBox((PlayerIndex)Player1ControllerIndex, "Exit?", "Are you sure you want to completely exit Four Corners?", buttons, 1, MessageBoxIcon.Alert, ConfirmExit, null);
                            }
                            catch
                            {
                                // If the message box cannot be opened, the game exits at once
                                // without asking.
                                this.Exit();
                            }
                        }
                        else if (mainMenu.getSelectedName() == "New Game")
                        {
                            // Without a second pad there is nothing to choose, so the game-type
                            // screen is skipped; DifficultySelect's B handler matches this by
                            // returning to the menu when Player2ControllerIndex is null.
                            if (Player2ControllerIndex == null)
                                gameState = GameState.DifficultySelect;
                            else
                                gameState = GameState.GameTypeSelect;
                        }
                        else if (mainMenu.getSelectedName() == "Instructions")
                        {
                            gameState = GameState.Instructions;
                        }
                        else if (mainMenu.getSelectedName() == "Buy Game")
                        {
                            try
                            {
                                // Opening the store falls back in two steps. If it throws, the
                                // sign-in screen is shown with one pane, unless the guide is
                                // already up. If that throws too, a one-button message box says a
                                // profile sign-in is needed.
                                Guide.ShowMarketplace((PlayerIndex)Player1ControllerIndex);
                            }
                            catch
                            {
                                try
                                {
                                    if (!Guide.IsVisible)
                                        Guide.ShowSignIn(1, false);
                                }
                                catch
                                {
                                    if (!Guide.IsVisible)
                                    {
                                        List<String> buttons = new List<String>();
                                        buttons.Add("OK");
                                        Guide.BeginShowMessageBox((PlayerIndex)Player1ControllerIndex, "Sign In", "You need to sign in to a Live profile to purchase Four Corners.", buttons, 0, MessageBoxIcon.Alert, Confirm, null);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A))
                {
                    // Player 2 may choose only while player 1's pad is connected; the choices
                    // otherwise follow player 1's branch.
                    if (GamePad.GetState(Player1ControllerIndex.Value).IsConnected)
                    {
                        if (mainMenu.getSelectedName() == "Resume")
                        {
                            gameState = GameState.Playing;
                        }
                        else if (mainMenu.getSelectedName() == "Options")
                        {
                            gameState = GameState.Options;
                        }
                        else if (mainMenu.getSelectedName() == "Credits")
                        {
                            gameState = GameState.Credits;
                            creditsOffset = 0.0f;
                        }
                        else if (mainMenu.getSelectedName() == "Quit")
                        {
                            List<String> buttons = new List<String>();
                            buttons.Add("Yes");
                            buttons.Add("No");
                            try
                            {
                                // The cast unwraps the nullable index; this branch is reached only
                                // when player2NewState came from a real second pad, since with
                                // Player2ControllerIndex null player 1's branch above takes the press.
                                Guide.BeginShowMessageBox((PlayerIndex)Player2ControllerIndex, "Exit?", "Are you sure you want to completely exit Four Corners?", buttons, 1, MessageBoxIcon.Alert, ConfirmExit, null);
                            }
                            catch
                            {
                                this.Exit();
                            }
                        }
                        else if (mainMenu.getSelectedName() == "New Game")
                        {
                            // A second pad is present on this path, so New Game always leads to
                            // the game-type screen.
                            gameState = GameState.GameTypeSelect;
                        }
                        else if (mainMenu.getSelectedName() == "Instructions")
                        {
                            gameState = GameState.Instructions;
                        }
                        else if (mainMenu.getSelectedName() == "Buy Game")
                        {
                            try
                            {
                                // Same fallback chain as player 1's purchase, opened on player 2's
                                // pad.
                                Guide.ShowMarketplace((PlayerIndex)Player2ControllerIndex);
                            }
                            catch
                            {
                                try
                                {
                                    if (!Guide.IsVisible)
                                        Guide.ShowSignIn(1, false);
                                }
                                catch
                                {
                                    if (!Guide.IsVisible)
                                    {
                                        List<String> buttons = new List<String>();
                                        buttons.Add("OK");
                                        Guide.BeginShowMessageBox((PlayerIndex)Player2ControllerIndex, "Sign In", "You need to sign in to a Live profile to purchase Four Corners.", buttons, 0, MessageBoxIcon.Alert, Confirm, null);
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    // B backs out to the splash screen and forgets both pad assignments. The next
                    // A on any pad then claims player 1 again, and a second pad must rejoin from
                    // the menu.
                    gameState = GameState.Splash;
                    Player1ControllerIndex = null;
                    Player2ControllerIndex = null;
                    gameType = GameType.OnePlayer;
                }
                // Saved last so the next frame's edge tests compare against this frame; this also
                // covers a pad that joined earlier in this branch.
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }

            else if (gameState == GameState.Credits)
            {
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                // B newly pressed on either pad returns to the menu; the offset below still
                // advances in that frame.
                if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    gameState = GameState.MainMenu;
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
                // creditsOffset grows by one per frame, not per unit of time, so its rate follows
                // the frame rate; past 2500 it starts over at 0. At 60 frames a second a full pass
                // takes about 42 seconds. The menu sets it to 0 on entry, so each visit starts
                // from the beginning.
                creditsOffset++;
                if (creditsOffset > 2500)
                {
                    creditsOffset = 0.0f;
                }
            }
            else if (gameState == GameState.Instructions)
            {
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A)) || (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                {
                    // A on the last page closes the instructions and rewinds to page 0, so the
                    // next visit starts at the beginning; otherwise it turns one page forward.
                    // With three pages: index 0 → 1 → 2, and A on 2 (2 + 1 == 3) returns to the
                    // menu.
                    if (instructionScreenIndex + 1 == instructions.Count)
                    {
                        instructionScreenIndex = 0;
                        gameState = GameState.MainMenu;
                    }
                    else
                    {
                        instructionScreenIndex++;
                    }
                }
                // B is tested separately from A, not with else, so both pressed in one frame do
                // both: on index 1, A moves to 2 and B then moves back to 1. B on the first page
                // leaves without changing the index.
                if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    if (instructionScreenIndex == 0)
                    {
                        gameState = GameState.MainMenu;
                    }
                    else
                    {
                        instructionScreenIndex--;
                    }
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }

            else if (gameState == GameState.Options)
            {
                this.options.Update(gameTime);
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) || (player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown)))
                {
                    options.selectNext();
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)) || (player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp)))
                {
                    options.selectPrev();
                    PlayMenuClick();
                }
                // Either player's new A acts on the selected option, with no check that the other
                // pad is connected.
                if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A)) || (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                {
                    // Each new A press flips the chosen flag. sound is read by the music handling
                    // in the Playing branch.
                    if (options.getSelectedName() == "Background Music")
                    {
                        sound = !sound;
                    }
                    else if (options.getSelectedName() == "Sound Effects")
                    {
                        // The flag and the ToggleSound calls on Unit, Spire and Quary are made
                        // together on each press, so all of them are switched the same number of
                        // times.
                        soundEffects = !soundEffects;
                        Unit.ToggleSound();
                        Spire.ToggleSound();
                        Quary.ToggleSound();
                    }
                    else if (options.getSelectedName() == "Golems")
                    {
                        // golems and Map.ToggleGolems are flipped together in the same way.
                        golems = !golems;
                        Map.ToggleGolems();
                    }
                }
                if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    gameState = GameState.MainMenu;
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }


            else if (gameState == GameState.Title)
            {
                // TotalGameTime.Seconds is the seconds part of the running time (0–59), not the
                // total, so this check only holds during seconds 6–59 of each minute.
                if (gameTime.TotalGameTime.Seconds > 5)
                {
                    gameState = GameState.Splash;
                }
            }

            else if (gameState == GameState.Splash)
            {
                // Each splash element moves by its speed times the elapsed milliseconds over 50.
                // At 50 ms per frame it moves its full speed, and at 25 ms about half, so the
                // motion keeps pace across frame rates.
                splashAutumnPos += splashAutumnSpeed * gameTime.ElapsedGameTime.Milliseconds / 50;
                splashWinterPos += splashWinterSpeed * gameTime.ElapsedGameTime.Milliseconds / 50;
                splashSummerPos += splashSummerSpeed * gameTime.ElapsedGameTime.Milliseconds / 50;
                splashSpringPos += splashSpringSpeed * gameTime.ElapsedGameTime.Milliseconds / 50;
                // For each element the speed is recomputed from the position already moved this
                // frame, and only then is the position passed through NewSplashPos; swapping the
                // two calls would give the speed update the adjusted position instead.
                splashWinterSpeed = NewSplashSpeed(splashWinter, splashWinterPos, splashWinterSpeed);
                splashWinterPos = NewSplashPos(splashWinter, splashWinterPos);
                splashSummerSpeed = NewSplashSpeed(splashSummer, splashSummerPos, splashSummerSpeed);
                splashSummerPos = NewSplashPos(splashSummer, splashSummerPos);
                splashSpringSpeed = NewSplashSpeed(splashSpring, splashSpringPos, splashSpringSpeed);
                splashSpringPos = NewSplashPos(splashSpring, splashSpringPos);
                splashAutumnSpeed = NewSplashSpeed(splashAutumn, splashAutumnPos, splashAutumnSpeed);
                splashAutumnPos = NewSplashPos(splashAutumn, splashAutumnPos);
                // Every pad is scanned, and A on any of them claims player 1. When several press
                // in the same frame, the loop keeps overwriting, so the highest-numbered pad wins.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    if (GamePad.GetState(i).Buttons.A == ButtonState.Pressed)
                    {
                        // With nobody signed in, the two-pane sign-in screen is offered, but the
                        // menu opens either way.
                        if (Gamer.SignedInGamers.Count < 1)
                        {
                            if (!Guide.IsVisible)
                                Guide.ShowSignIn(2, false);
                        }
                        gameState = GameState.MainMenu;
                        Player1ControllerIndex = i;
                        // The claiming press is stored as the old state, so the menu, which runs
                        // from the next frame, does not read it as a new A press on its first
                        // item.
                        player1OldState = GamePad.GetState(Player1ControllerIndex.Value);
                    }
                }
            }
            else if (gameState == GameState.GameTypeSelect)
            {
                typeSelect.Update(gameTime);
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) || (player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown)))
                {
                    typeSelect.selectNext();
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)) || (player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp)))
                {
                    typeSelect.selectPrev();
                    PlayMenuClick();
                }
                if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A)) || (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                {
                    // One Player leads to the difficulty screen. Two Player needs both pads
                    // assigned; otherwise the press is ignored.
                    if (typeSelect.getSelectedName() == "One Player")
                    {
                        this.gameType = GameType.OnePlayer;
                        gameState = GameState.DifficultySelect;
                    }
                    else if (typeSelect.getSelectedName() == "Two Player")
                    {
                        if (Player1ControllerIndex != null && Player2ControllerIndex != null)
                        {
                            this.gameType = GameType.TwoPlayer;
                            gameState = GameState.RaceSelect;
                            // On entering the faction screen, both players' earlier picks are
                            // taken back off the lock list and both picks are reset, so the screen
                            // opens with nothing chosen.
                            raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
                            if (gameType == GameType.TwoPlayer || !trial)
                            {
                                raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
                            }
                            Player1Race = null;
                            Player2Race = null;
                        }
                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    gameState = GameState.MainMenu;
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }

            else if (gameState == GameState.DifficultySelect)
            {
                difficultySelect.Update(gameTime);
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) || (player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown)))
                {
                    difficultySelect.selectNext();
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)) || (player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp)))
                {
                    difficultySelect.selectPrev();
                    PlayMenuClick();
                }
                if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A)) || (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                {
                    // Each difficulty stores its name and opens the faction screen in the same
                    // way; a name that matches none of the three leaves the state unchanged.
                    if (difficultySelect.getSelectedName() == "Easy")
                    {
                        this.difficulty = "Easy";
                        gameState = GameState.RaceSelect;
                        raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
                        // In a one-player trial, player 2's faction was drawn at random and never
                        // added to the lock list. Removing it could drop a trial lock such as
                        // Autumn or Winter, so this check keeps those locks.
                        if (gameType == GameType.TwoPlayer || !trial)
                        {
                            raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
                        }
                        Player1Race = null;
                        Player2Race = null;

                    }
                    else if (difficultySelect.getSelectedName() == "Medium")
                    {
                        this.difficulty = "Medium";
                        gameState = GameState.RaceSelect;
                        raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
                        if (gameType == GameType.TwoPlayer || !trial)
                        {
                            raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
                        }
                        Player1Race = null;
                        Player2Race = null;
                    }
                    else if (difficultySelect.getSelectedName() == "Hard")
                    {
                        this.difficulty = "Hard";
                        gameState = GameState.RaceSelect;
                        raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
                        if (gameType == GameType.TwoPlayer || !trial)
                        {
                            raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
                        }
                        Player1Race = null;
                        Player2Race = null;
                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    // B goes back to wherever this screen was entered from: the menu when there is
                    // no second pad, otherwise the game-type screen.
                    if (Player2ControllerIndex == null)
                    {
                        gameState = GameState.MainMenu;
                    }
                    else
                    {
                        gameState = GameState.GameTypeSelect;
                    }
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }
            else if (gameState == GameState.RaceSelect)
            {
                raceSelect.Update(gameTime);
                // unitAnimationTimer counts seconds from 0 to 1 and restarts, using the
                // millisecond part of each frame's elapsed time.
                unitAnimationTimer += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                if (unitAnimationTimer > 1.0f)
                {
                    unitAnimationTimer = 0.0f;
                }
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (Player2ControllerIndex.HasValue)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2OldState = player1OldState;
                    player2NewState = player1NewState;
                }
                // One cursor is shared by both players. The tests run as player 1 down, player 2
                // down, player 1 up, player 2 up, and only the first match applies in a frame. A
                // player who has already picked cannot move it.
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown) && Player1Race == null) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) && Player1Race == null)
                {
                    raceSelect.selectNext();
                    PlayMenuClick();
                }
                else if ((player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown) && Player2Race == null) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown) && Player2Race == null))
                {
                    raceSelect.selectNext();
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp) && Player1Race == null) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp) && Player1Race == null))
                {
                    raceSelect.selectPrev();
                    PlayMenuClick();
                }
                else if ((player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp) && Player2Race == null) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp) && Player2Race == null))
                {
                    raceSelect.selectPrev();
                    PlayMenuClick();
                }
                if (player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A))
                {
                    if (Player1Race == null)
                    {
                        // A locked faction under the cursor (after going back from the level screen
                        // in a two-player trial) is refused with the error sound.
                        if (raceSelect.ucanttouchthis.Contains(raceSelect.getSelectedName()))
                            PlayErrorClick();
                        else if (raceSelect.getSelectedName() == "Spring")
                            Player1Race = Player.Race.Spring;
                        else if (raceSelect.getSelectedName() == "Summer")
                            Player1Race = Player.Race.Summer;
                        else if (raceSelect.getSelectedName() == "Autumn")
                            Player1Race = Player.Race.Autumn;
                        else if (raceSelect.getSelectedName() == "Winter")
                            Player1Race = Player.Race.Winter;
                        // A successful pick locks the faction for the other player and moves the
                        // shared cursor one entry on; that entry may itself be locked, in which
                        // case the other player's A is refused until they move.
                        if (Player1Race != null)
                        {
                            raceSelect.ucanttouchthis.Add(Player1Race.ToString());
                            raceSelect.selectNext();
                        }
                    }
                }
                // Player 2's A is read only in two-player mode; in one-player mode player2NewState
                // can mirror player 1, and the same press would otherwise pick twice.
                if (gameType == GameType.TwoPlayer)
                {
                    if (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A))
                    {
                        if (Player2Race == null)
                        {
                            if (raceSelect.ucanttouchthis.Contains(raceSelect.getSelectedName()))
                                PlayErrorClick();
                            else if (raceSelect.getSelectedName() == "Spring")
                                Player2Race = Player.Race.Spring;
                            else if (raceSelect.getSelectedName() == "Summer")
                                Player2Race = Player.Race.Summer;
                            else if (raceSelect.getSelectedName() == "Autumn")
                                Player2Race = Player.Race.Autumn;
                            else if (raceSelect.getSelectedName() == "Winter")
                                Player2Race = Player.Race.Winter;
                            if (Player2Race != null)
                            {
                                raceSelect.ucanttouchthis.Add(Player2Race.ToString());
                                raceSelect.selectNext();
                            }
                        }
                    }
                }

                // B with no pick leaves the screen: to difficulty in one-player mode, otherwise to
                // game type. B after a pick only takes the pick back and unlocks that faction.
                // Both players' B blocks run in the same frame, each on its own pick.
                if (player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B))
                {
                    if (Player1Race == null)
                    {
                        if (gameType == GameType.OnePlayer)
                        {
                            gameState = GameState.DifficultySelect;
                        }
                        else
                        {
                            gameState = GameState.GameTypeSelect;
                        }
                    }
                    else
                    {
                        raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
                        Player1Race = null;
                    }
                }
                // In one-player mode without a second pad, this block sees player 1's press again;
                // while Player2Race is null it only sets the same state a second time.
                if (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B))
                {
                    if (Player2Race == null)
                    {
                        if (gameType == GameType.OnePlayer)
                        {
                            gameState = GameState.DifficultySelect;
                        }
                        else
                        {
                            gameState = GameState.GameTypeSelect;
                        }
                    }
                    else
                    {
                        raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
                        Player2Race = null;
                    }
                }

                // In one-player mode the opponent's faction is drawn at once. Next(1, 5) yields 1
                // to 4, and draws repeat until the result differs from player 1's, so each try
                // succeeds with a chance of 3 in 4. The draw ignores the lock list and is never
                // added to it.
                if (gameType == GameType.OnePlayer && Player1Race != null)
                {
                    do
                    {
                        switch (randGen.Next(1, 5))
                        {
                            case 1: Player2Race = Player.Race.Spring; break;
                            case 2: Player2Race = Player.Race.Summer; break;
                            case 3: Player2Race = Player.Race.Autumn; break;
                            case 4: Player2Race = Player.Race.Winter; break;
                        }
                    }
                    while (Player1Race == Player2Race);
                    gameState = GameState.LevelSelect;
                }
                else if (gameType == GameType.TwoPlayer && Player1Race != null && Player2Race != null)
                {
                    // In two-player mode the screen waits until both factions are picked, in
                    // either order.
                    gameState = GameState.LevelSelect;
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }

            else if (gameState == GameState.LevelSelect)
            {
                this.levelSelect.Update(gameTime);
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                // Here the second pad is read according to game type, not to whether one is
                // assigned, so in one-player mode a joined second pad is ignored and player 2
                // mirrors player 1.
                if (gameType == GameType.TwoPlayer)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2NewState = player1NewState;
                }
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) || (player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown)))
                {
                    levelSelect.selectNext();
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)) || (player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp)))
                {
                    levelSelect.selectPrev();
                    PlayMenuClick();
                }
                // Only player 1's A counts in one-player mode; in two-player mode either player
                // may confirm.
                if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A)) || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                {
                    // If the selected name matches no level, level keeps its earlier value and the
                    // test below still acts on it.
                    if (levelSelect.getSelectedName() == "Level 1")
                    {
                        level = 1;
                    }
                    else if (levelSelect.getSelectedName() == "Level 2")
                    {
                        level = 2;
                    }
                    else if (levelSelect.getSelectedName() == "Level 3")
                    {
                        level = 3;
                    }
                    else if (levelSelect.getSelectedName() == "Level 4")
                    {
                        level = 4;
                    }
                    else if (levelSelect.getSelectedName() == "Level 5")
                    {
                        level = 5;
                    }
                    else if (levelSelect.getSelectedName() == "Level 6")
                    {
                        // Level 6 opens the map editor at its first stage instead of starting a
                        // match.
                        level = 6;
                        gameState = GameState.Editor;
                        editorStage = EditorStage.Decision;
                    }
                    // Levels 1 to 5 set up the match through RestartGame and go straight to
                    // Playing.
                    if (level < 6)
                    {
                        this.RestartGame();
                        gameState = GameState.Playing;
                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    // Going back clears both picks and their locks, with the same one-player trial
                    // rule as on the difficulty screen.
                    gameState = GameState.RaceSelect;
                    this.raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
                    if (gameType == GameType.TwoPlayer || !trial)
                    {
                        raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
                    }
                    Player1Race = null;
                    Player2Race = null;
                }
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }

            else if (gameState == GameState.Editor)
            {
                // cMap is made the first time the editor runs and then kept across later visits.
                if (cMap == null)
                    cMap = new CustomMap();
                player1NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player1ControllerIndex.Value);
                if (gameType == GameType.TwoPlayer)
                {
                    player2NewState = Microsoft.Xna.Framework.Input.GamePad.GetState(Player2ControllerIndex.Value);
                }
                else
                {
                    player2NewState = player1NewState;
                }
                // The first editor stage offers a choice between making a new map and loading a
                // saved one.
                if (editorStage == EditorStage.Decision)
                {
                    if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)) || (player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown)))
                    {
                        editorDecision.selectNext();
                        PlayMenuClick();
                    }
                    else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)) || (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)) || (player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)) || (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp)))
                    {
                        editorDecision.selectPrev();
                        PlayMenuClick();
                    }
                    if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A)) || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                    {
                        if (editorDecision.getSelectedName() == "Create New Map")
                        {
                            editorStage = EditorStage.Map;
                        }
                        else if (editorDecision.getSelectedName() == "Load Custom Map")
                        {
                            // Loading rebuilds the lists each time. Every file name from
                            // saveDevice goes into customMaps, but only the first five get menu
                            // rows, placed one separation apart below menuStartPosition. With
                            // seven files, customMaps holds seven and the menu shows rows 0 to 4;
                            // customMapTopIndex starts at 0.
                            this.customMaps = new List<String>();
                            this.customMapSelect = new Menu(this);
                            this.customMapTopIndex = 0;
                            int i = 0;
                            foreach (String s in saveDevice.GetFiles())
                            {
                                this.customMaps.Add(s);
                                if (customMapSelect.Count < 5)
                                {
                                    this.customMapSelect.addMenuItem(s, new Vector2(menuStartPosition.X, menuStartPosition.Y + i * menuItemSeparation));
                                }
                                i++;
                            }
                            // With no files the stage stays Decision, and customMapSelect holds
                            // only a No Files Found row.
                            if (customMaps.Count > 0)
                            {
                                editorStage = EditorStage.LoadMap;
                            }
                            else
                            {
                                customMapSelect.addMenuItem("No Files Found", menuStartPosition);
                            }
                        }
                    }
                    else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B)) || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                    {
                        // B leaves the editor for level select and resets the stage, so the next
                        // visit starts at the choice.
                        editorStage = EditorStage.Decision;
                        gameState = GameState.LevelSelect;
                    }
                }
                else if (editorStage == EditorStage.Map)
                {
                    this.SelectMap();
                }
                else if (editorStage == EditorStage.Structures || editorStage == EditorStage.Pause)
                {
                    // The cursor is built for each new background, sized to its bounds, and is
                    // shared by the structures and pause stages.
                    if (cursor == null)
                    {
                        if (gameType == GameType.TwoPlayer)
                        {
                            cursor = new Cursor(this, (PlayerIndex)Player1ControllerIndex, (PlayerIndex)Player2ControllerIndex, mapBG.MyBounds());
                        }
                        else
                        {
                            cursor = new Cursor(this, (PlayerIndex)Player1ControllerIndex, mapBG.MyBounds());
                        }
                    }
                    // AddStructures serves both the structures and pause stages, after the cursor
                    // exists.
                    this.AddStructures();
                }
                else if (editorStage == EditorStage.LoadMap)
                {
                    SelectCustomMap();
                }
                // The stage helpers above run before this copy, so any use they make of the
                // old-state fields compares against the previous frame.
                player1OldState = player1NewState;
                player2OldState = player2NewState;
            }
            // base.Update runs last, after the state has been advanced; XNA uses it to update the
            // game's registered components.
            base.Update(gameTime);
        }
    }
}
