/*
 * Holds Game1 helpers for the rest of the game loop: an overlap pass over Entities that pushes
 * units apart, bounce and clamp math for splash sprites inside worldScreen, paid stance orders for
 * a player's units, and match setup. RestartGame and BeginCustomGame both rebuild player1 and
 * player2 and link them as each other's Enemy. RestartGame also builds the Map, restarts its music
 * and fills Entities with the map's structures, while BeginCustomGame leaves Entities empty. The
 * three Global methods share one pattern: they walk Entities in order and charge the owning Player
 * for each unit they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;

namespace Four_Corners
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        //I think you guys know what enums are
        enum GameState {Playing, Instructions, MainMenu, LevelSelect, RaceSelect, 
                GameOver, GameTypeSelect, DifficultySelect, Title, Ending, Paused, Splash,
                Controls, Options, Credits, Editor}
        public enum EditorStage { Map, Structures, Decision, LoadMap, Pause }
        public enum GameType {OnePlayer, TwoPlayer }

        //Force units away from each other
        public void Slide()
        {
            // Every ordered pair of entities is visited, so each overlapping pair of units is
            // handled twice, once with each unit as curUnit; the rules below are written from
            // curUnit's side.
            foreach (Entity current in Entities) //for current unit
            {
                if (current.kind == Entity.Kind.Unit)
                {
                    Unit curUnit = (Unit)current;
                    foreach (Entity other in Entities) //for other unit
                    {
                        // Only Capital locations push units away, and this branch does not check
                        // whether curUnit is dead or dying.
                        if (other.kind == Entity.Kind.Location)
                        {
                            Location otherLoc = (Location)other;

                            if (curUnit.Me().Intersects(otherLoc.Me()) && otherLoc.type == Location.Type.Capital)
                            {
                                curUnit.MoveAwayFrom(otherLoc.Me());
                            }
                        }
                        else if (other.kind == Entity.Kind.Unit)
                        {
                            Unit otherUnit = (Unit)other;
                            // A pair is skipped when a unit meets itself or when either side is
                            // Dead or Dying, so dead and dying units never block or get pushed.
                            if (curUnit.Me().Intersects(otherUnit.Me()) && curUnit != otherUnit && otherUnit.state != Unit.State.Dead && otherUnit.state != Unit.State.Dying && curUnit.state != Unit.State.Dead && curUnit.state != Unit.State.Dying) //if they intersect
                            {
                                if (curUnit.movementType == Unit.MovementType.Moving)//if current is moving
                                {
                                    // A moving unit that runs into an idle friendly unit stops,
                                    // and the idle one is pushed out of its way. Possessed movers
                                    // and movers meeting enemies are never halted; they fall to
                                    // the final else and step away from the other unit.
                                    if (otherUnit.MyOwner() == curUnit.MyOwner() && otherUnit.movementType != Unit.MovementType.Moving && curUnit.state != Unit.State.Possessed)//and friendly and other is not
                                    {
                                        curUnit.Wait();
                                        otherUnit.MoveAwayFromMe(curUnit);
                                    }
                                    else if (otherUnit.MyOwner() == curUnit.MyOwner() && otherUnit.movementType == Unit.MovementType.Moving && curUnit.state != Unit.State.Possessed)
                                    {
                                        // When two friendly units are both moving, both are
                                        // released from waiting and only curUnit steps aside; the
                                        // mirrored visit of the same pair moves the other one.
                                        curUnit.Unwait();
                                        otherUnit.Unwait();
                                        curUnit.MoveAwayFrom(otherUnit.Me());
                                    }
                                    else
                                        curUnit.MoveAwayFrom(otherUnit.Me());
                                }
                                else if (otherUnit.movementType == Unit.MovementType.Moving)
                                {
                                    // Here the other unit is the moving one; the mover pauses
                                    // while the idle current unit is nudged aside, mirroring the
                                    // case above.
                                    if (otherUnit.MyOwner() == curUnit.MyOwner())
                                    {
                                        // Only a friendly mover waits here; an enemy mover is
                                        // pushed off curUnit instead.
                                        otherUnit.Wait();
                                        curUnit.MoveAwayFromMe(otherUnit);
                                    }
                                    else
                                        otherUnit.MoveAwayFrom(curUnit.Me());
                                }
                                else
                                {
                                    // When both units are idle and their centers differ on both
                                    // axes, each is pushed away from the other and both get
                                    // newGuard set. If the centers share an X or a Y, only curUnit
                                    // moves, away from a copy of the other box shifted one pixel
                                    // right and down. For two boxes at (100, 200), the shifted box
                                    // sits at (101, 201).
                                    if (otherUnit.Me().Center.X != curUnit.Me().Center.X && otherUnit.Me().Center.Y != curUnit.Me().Center.Y)
                                    {
                                        curUnit.MoveAwayFrom(otherUnit.Me());
                                        otherUnit.MoveAwayFrom(curUnit.Me());

                                        curUnit.newGuard = true;
                                        otherUnit.newGuard = true;
                                    }
                                    else
                                    {
                                        curUnit.MoveAwayFrom(new Rectangle(otherUnit.Me().X + 1, otherUnit.Me().Y + 1, otherUnit.Me().Width, otherUnit.Me().Height));

                                        curUnit.newGuard = true;
                                        otherUnit.newGuard = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        //Calculate next new splash prototype position and speed
        public Vector2 NewSplashSpeed(Texture2D image, Vector2 pos, Vector2 speed)
        {
            // Each axis is flipped on its own when the position lies outside 0 to world size minus
            // image size. With a 1280-wide world and a 200-wide image, X = 1090 exceeds 1080, so a
            // speed of (4, 3) becomes (-4, 3). It tests the unclamped position, so call it before
            // NewSplashPos; a clamped position would no longer trigger the flip.
            Vector2 newSpeed = speed;

            if (pos.X < 0 || pos.X > worldScreen.Width - image.Width)
            {
                newSpeed.X = newSpeed.X * -1;
            }

            if (pos.Y < 0 || pos.Y > worldScreen.Height - image.Height)
            {
                newSpeed.Y = newSpeed.Y * -1;
            }

            return newSpeed;
        }

        public Vector2 NewSplashPos(Texture2D image, Vector2 pos)
        {
            // Pulls an out-of-range position back to one pixel inside the edge rather than onto
            // it. In the example above, X = 1090 becomes 1280 - 200 - 1 = 1079, and X = -5 becomes
            // 1.
            Vector2 newPos = pos;

            if (pos.X < 0)
            {
                newPos.X = 1;
            }
            else if (pos.X > worldScreen.Width - image.Width)
            {
                newPos.X = worldScreen.Width - image.Width - 1;
            }

            if (pos.Y < 0)
            {
                newPos.Y = 1;
            }
            else if (pos.Y > worldScreen.Height - image.Height)
            {
                newPos.Y = worldScreen.Height - image.Height - 1;
            }

            return newPos;
        }

        //calculate ratio
        float Ratio(int size, float space)
        {
            // Returns how much space each unit of size gets, for example Ratio(1280, 640f) = 0.5.
            // A size of 0 divides by zero in float, giving infinity or NaN instead of throwing.
            return (space / (float)size);
        }

        //set all units attacking
        private void GlobalAssault(Player curPlayer)
        {
            // Charges 500 for each owned, living, unpossessed non-essence unit it switches to
            // Assault; units already in Assault, Move or Orbit are skipped at no cost. The loop
            // breaks at the first eligible unit once currency is below 500, so later units keep
            // their stance. With 1200 and three eligible units, two switch and 200 remains.
            foreach (Entity current in Entities)
            {
                if (current.kind == Entity.Kind.Unit)
                {
                    Unit curUnit = (Unit)current;
                    if (curUnit.MyOwner() == curPlayer && !curUnit.isEssence && curUnit.state != Unit.State.Possessed && curUnit.state != Unit.State.Dying && curUnit.state != Unit.State.Dead)
                    {
                        if (curPlayer.MyCurrency() >= 500)
                        {
                            if (curUnit.stance != Unit.Stance.Assault && curUnit.stance != Unit.Stance.Move && curUnit.stance != Unit.Stance.Orbit)
                            {
                                curUnit.stance = Unit.Stance.Assault;
                                curPlayer.ChangeCurrency(-500);
                            }
                        }
                        else
                            break;
                    }
                }
            }
        }

        //set all units suiciding
        private void GlobalSuicide(Player curPlayer)
        {
            // Same pattern as GlobalAssault, at 250 for each unit switched to Suicide.
            foreach (Entity current in Entities)
            {
                if (current.kind == Entity.Kind.Unit)
                {
                    Unit curUnit = (Unit)current;

                    if (curUnit.MyOwner() == curPlayer && !curUnit.isEssence && curUnit.state != Unit.State.Possessed && curUnit.state != Unit.State.Dying && curUnit.state != Unit.State.Dead)
                    {
                        if (curPlayer.MyCurrency() >= 250)
                        {
                            if (curUnit.stance != Unit.Stance.Suicide && curUnit.stance != Unit.Stance.Move && curUnit.stance != Unit.Stance.Orbit)
                            {
                                curUnit.stance = Unit.Stance.Suicide;
                                curPlayer.ChangeCurrency(-250);
                            }
                        }
                        else
                            break;
                    }
                }
            }
        }

        //set all units guarding
        private void GlobalGuard(Player curPlayer)
        {
            // Same pattern as GlobalAssault, at 300 for each unit switched to Guard; 1200 pays for
            // four units and leaves 0.
            foreach (Entity current in Entities)
            {
                if (current.kind == Entity.Kind.Unit)
                {
                    Unit curUnit = (Unit)current;
                    if (curUnit.MyOwner() == curPlayer && !curUnit.isEssence && curUnit.state != Unit.State.Possessed && curUnit.state != Unit.State.Dying && curUnit.state != Unit.State.Dead)
                    {
                        if (curPlayer.MyCurrency() >= 300)
                        {
                            if (curUnit.stance != Unit.Stance.Guard && curUnit.stance != Unit.Stance.Move && curUnit.stance != Unit.Stance.Orbit)
                            {
                                curUnit.stance = Unit.Stance. Guard;
                                curPlayer.ChangeCurrency(-300);
                            }
                        }
                        else
                            break;
                    }
                }
            }
        }

        //Exit dialogues
        #region ExitDialogues
        private void ConfirmExit(IAsyncResult result)
        {
            // Stores the index of the button pressed, or null if the message box was dismissed,
            // for code that reads exitConfirmationResult.
            this.exitConfirmationResult = Guide.EndShowMessageBox(result);
        }

        void Confirm(IAsyncResult result)
        {
        }

        private void RestartGame()
        {
            // player1's race is always removed from raceSelect.ucanttouchthis, and player2's only
            // in two-player games or outside trial mode. The match clock is also reset to zero.
            raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
            seconds = 0;
            minutes = 0;
            if (gameType == GameType.TwoPlayer || !trial)
                raceSelect.ucanttouchthis.Remove(Player2Race.ToString());
 
            // Singleplayer is true for every game type except TwoPlayer. player1 is always
            // controlled by Player1; only the GameType it receives differs.
            bool Singleplayer = true;

            if (gameType == GameType.TwoPlayer)
            {
                Singleplayer = false;
            }

            if (Singleplayer)
                player1 = new Player(this, Player1Race.Value, Player.Controller.Player1, Player1ControllerIndex, Singleplayer, GameType.OnePlayer);
            else
                player1 = new Player(this, Player1Race.Value, Player.Controller.Player1, Player1ControllerIndex, Singleplayer, GameType.TwoPlayer);

            // In one-player games the second side is a Computer player with no controller index.
            if (gameType == GameType.TwoPlayer)
                player2 = new Player(this, Player2Race.Value, Player.Controller.Player2, Player2ControllerIndex, Singleplayer, GameType.TwoPlayer);
            else
                player2 = new Player(this, Player2Race.Value, Player.Controller.Computer, null, Singleplayer, GameType.OnePlayer);

            // Both players are initialized and linked as each other's Enemy before the Map is
            // built, because the Map constructor reads each player's race and capital and gives
            // each its start location.
            player1.Initialize();
            player2.Initialize();
            player1.Enemy = player2;
            player2.Enemy = player1;

            // The Map uses the current level to choose its tiles, structures, start points and
            // music.
            curMap = new Map(this, player1, player2, level);

            // Music is changed only when the game owns the media player. The map's song is started
            // on repeat, and the loop spins until the media player reports Playing.
            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.Stop();
                MediaPlayer.IsRepeating = true;

                if (sound && MediaPlayer.State != MediaState.Playing)
                {
                    MediaPlayer.Play(curMap.song());
                    while (MediaPlayer.State != MediaState.Playing)
                    {
                        //nothing
                    }
                }
            }

            // Entities is refilled from a new list copied from the map's structures, so later
            // additions to Entities do not grow curMap.Structures.
            Entities.Clear();
            List<Entity> tempEntities = new List<Entity>(curMap.Structures);
            foreach (Entity e in tempEntities)
            {
                Entities.Add(e);
            }
        }
 
        //player setup for a match on a loaded custom map
        private void BeginCustomGame()
        {
            // Same player setup as RestartGame, but no Map or music is created here and Entities
            // is left empty.
            raceSelect.ucanttouchthis.Remove(Player1Race.ToString());
            seconds = 0;
            minutes = 0;
            if (gameType == GameType.TwoPlayer || !trial)
                raceSelect.ucanttouchthis.Remove(Player2Race.ToString()); 

            bool Singleplayer = true;

            if (gameType == GameType.TwoPlayer)
            {
                Singleplayer = false;
            }

            if (Singleplayer)
                player1 = new Player(this, Player1Race.Value, Player.Controller.Player1, Player1ControllerIndex, Singleplayer, GameType.OnePlayer);
            else
                player1 = new Player(this, Player1Race.Value, Player.Controller.Player1, Player1ControllerIndex, Singleplayer, GameType.TwoPlayer);

            if (gameType == GameType.TwoPlayer)
                player2 = new Player(this, Player2Race.Value, Player.Controller.Player2, Player2ControllerIndex, Singleplayer, GameType.TwoPlayer);
            else
                player2 = new Player(this, Player2Race.Value, Player.Controller.Computer, null, Singleplayer, GameType.OnePlayer);

            player1.Initialize();
            player2.Initialize();
            player1.Enemy = player2;
            player2.Enemy = player1;

            Entities.Clear();
        }
        #endregion

        private void PlayMenuClick()
        {
            // Sound effects play only while the soundEffects option is on; PlayErrorClick follows
            // the same rule.
            if (soundEffects)
                menuClick.Play();
        }

        private void PlayErrorClick()
        {
            if (soundEffects)
                errorClick.Play();
        }

        /// <summary>
        /// Both device-selector handlers answer a cancelled storage-device choice with
        /// SaveDeviceEventResponse.Force instead of accepting the cancel.
        /// </summary>
        static void PlayerStorageDeviceHelper_DeviceSelectorCanceled(object sender, SaveDeviceEventArgs e)
        {
            // need to set the Response.
            e.Response = SaveDeviceEventResponse.Force;
        }

        static void HelperDeviceSelector_Canceled(object sender, SaveDeviceEventArgs e)
        {
            e.Response = SaveDeviceEventResponse.Force;
            
        }
    }
}
