/*
 * Handles the custom map editor's per-frame input and saves and loads custom maps. AddStructures
 * runs in the Structures or Pause stage: it changes editorStage and edits the shared cMap at the
 * cursor position. Choosing Save in the pause menu calls SaveCustomMap, which opens a keyboard
 * prompt. That prompt's callback, CompleteSavingMap, either writes cMap through saveDevice and
 * SerializeCustomMap or puts warnings on inGameMenu and returns to Pause. LoadCustomMap reads a
 * file back through DeserializeCustomMap, which builds curMap, places both capitals and the stored
 * structures, adds them to Entities and switches gameState to Playing. cMap is set to null after a
 * save, after a load and when the user leaves the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using System.Xml.Serialization;

namespace Four_Corners
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        #region custom map editor

        /// <summary>
        /// Runs once per frame while the editor is in the Structures or Pause stage. In Pause it
        /// drives the in-game menu; in Structures it moves the cursor and places structures. Each
        /// button test needs the button down now and up in the previous state, so holding a button
        /// fires it only once.
        /// </summary>
        private void AddStructures()
        {
            // In Pause either controller moves the menu selection. The down test comes first, so a
            // frame with both down and up newly pressed only moves to the next item.
            if (editorStage == EditorStage.Pause)
            {
                //--Control navigation for the Start Menu--//
                if (player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown)
                    || player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickDown)
                    || player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)
                    || player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    inGameMenu.selectNext();
                    PlayMenuClick();
                }
                else if (player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp)
                    || player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player1OldState.IsButtonDown(Buttons.LeftThumbstickUp)
                    || player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)
                    || player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && !player2OldState.IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    inGameMenu.selectPrev();
                    PlayMenuClick();
                }

                // Player one's A press is checked before player two's. If both press A in the same
                // frame only player one's branch runs, and player one's controller index is the
                // one handed to the save prompt.
                if (player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A))
                {
                    //return to editing the map
                    if (inGameMenu.getSelectedName() == "Return")  editorStage = EditorStage.Structures;
                    else if (inGameMenu.getSelectedName() == "Save")
                    {
                        // Vector2.Zero means a capital has not been placed, because DPadLeft and
                        // DPadRight reset a capital to it. Both capitals must differ from it
                        // before a save is allowed.
                        if (cMap.CapitolOne != Vector2.Zero && cMap.CapitolTwo != Vector2.Zero)
                        {
                            SaveCustomMap((PlayerIndex)Player1ControllerIndex);
                        }
                        else
                        {
                            // The pause menu holds three fixed items, so a Count below 4 means no
                            // warning is showing yet, and repeated presses add only one message.
                            // The message goes in slot 3, one separation below the third item, and
                            // the entry read back from that slot is added to ucanttouchthis.
                            if (inGameMenu.Count < 4)
                            {
                                inGameMenu.addMenuItem("Must have both capitols to save", new Vector2(450, (200 + (3 * menuItemSeparation))));
                                inGameMenu.ucanttouchthis.Add(inGameMenu[3]);
                            }
                        }

                    }
                    //Leave the editor
                    else if (inGameMenu.getSelectedName() == "Leave")
                    {
                        // Dropping cMap discards all placements made since the last save, and the
                        // Decision stage follows.
                        cMap = null;
                        editorStage = EditorStage.Decision;
                    }
                }
                else if (player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A))
                {
                    if (inGameMenu.getSelectedName() == "Return")
                    {
                        editorStage = EditorStage.Structures;
                    }
                    else if (inGameMenu.getSelectedName() == "Save")
                    {
                        if (cMap.CapitolOne != Vector2.Zero && cMap.CapitolTwo != Vector2.Zero)
                        {
                            SaveCustomMap((PlayerIndex)Player2ControllerIndex);
                        }
                        else
                        {
                            if (inGameMenu.Count < 4)
                            {
                                inGameMenu.addMenuItem("Must have both capitols to save", new Vector2(450, (200 + (3 * menuItemSeparation))));
                                inGameMenu.ucanttouchthis.Add(inGameMenu[3]);
                            }
                        }


                    }
                    else if (inGameMenu.getSelectedName() == "Leave")
                    {
                        cMap = null;
                        editorStage = EditorStage.Decision;
                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    // B resumes editing only for player one, or for player two in a two-player
                    // game. The A branch above takes player two's press whatever the gameType.
                    editorStage = EditorStage.Structures;
                }
            }
            else
            {
                // The cursor moves every frame in this stage, before any button is handled, so a
                // placement made this frame uses the updated position.
                cursor.Update();

                if ((player1NewState.IsButtonDown(Buttons.DPadLeft) && !player1OldState.IsButtonDown(Buttons.DPadLeft))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.DPadLeft) && !player2OldState.IsButtonDown(Buttons.DPadLeft)))
                {
                    // Choosing a capital clears its stored position, so the map cannot be saved
                    // until that capital is placed again.
                    cMap.CapitolOne = Vector2.Zero;
                    activeStructure = capitol1Button;
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadRight) && !player1OldState.IsButtonDown(Buttons.DPadRight))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.DPadRight) && !player2OldState.IsButtonDown(Buttons.DPadRight)))
                {
                    cMap.CapitolTwo = Vector2.Zero;
                    activeStructure = capitol2Button;
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && !player1OldState.IsButtonDown(Buttons.DPadUp))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.DPadUp) && !player2OldState.IsButtonDown(Buttons.DPadUp)))
                {
                    activeStructure = golemButton;
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadDown) && !player1OldState.IsButtonDown(Buttons.DPadDown))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.DPadDown) && !player2OldState.IsButtonDown(Buttons.DPadDown)))
                {
                    activeStructure = spireButton;
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && !player1OldState.IsButtonDown(Buttons.B))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.B) && !player2OldState.IsButtonDown(Buttons.B)))
                {
                    // With no selection, a later A press places nothing.
                    activeStructure = null;
                }
                //Place structure on the map
                else if ((player1NewState.IsButtonDown(Buttons.A) && !player1OldState.IsButtonDown(Buttons.A))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.A) && !player2OldState.IsButtonDown(Buttons.A)))
                {
                    // Structures go at the cursor's absolute center. Quarries and spires are added
                    // while the selection stays, so repeated A presses place several of them. Each
                    // capital is a single position, and placing one clears the selection.
                    if (activeStructure != null)
                    {
                        if (activeStructure == golemButton)
                        {
                            cMap.AddQuarry(cursor.MyAbsoluteCenterPosition());
                        }
                        else if (activeStructure == spireButton)
                        {
                            cMap.AddSpire(cursor.MyAbsoluteCenterPosition());
                        }
                        else if (activeStructure == capitol1Button)
                        {
                            cMap.CapitolOne = cursor.MyAbsoluteCenterPosition();
                            activeStructure = null;
                        }
                        else if (activeStructure == capitol2Button)
                        {
                            cMap.CapitolTwo = cursor.MyAbsoluteCenterPosition();
                            activeStructure = null;
                        }

                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.Start) && !player1OldState.IsButtonDown(Buttons.Start))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.Start) && !player2OldState.IsButtonDown(Buttons.Start)))
                {
                    editorStage = EditorStage.Pause;
                    // The pause menu keeps three fixed items. Anything from index 3 on is a warning
                    // added by a failed save, so it is stripped here before the menu is shown
                    // again.
                    while (inGameMenu.Count > 3)
                    {
                        inGameMenu.ucanttouchthis.Remove(inGameMenu[3]);
                        inGameMenu.removeMenuItemShiftPos(inGameMenu[3]);
                    }
                }
                else if ((player1NewState.IsButtonDown(Buttons.RightShoulder) && !player1OldState.IsButtonDown(Buttons.RightShoulder))
                    || (gameType == GameType.TwoPlayer && player2NewState.IsButtonDown(Buttons.RightShoulder) && !player2OldState.IsButtonDown(Buttons.RightShoulder)))
                {
                    // Each RightShoulder press flips editorShowDPad.
                    editorShowDPad = !editorShowDPad;
                }

            }
        }

        /// <summary>
        /// prompts the user to enter a name for their custom map
        /// </summary>
        private void SaveCustomMap(PlayerIndex caller)
        {
            string filename = "";
            // The loop tries "Custom Map 0", "Custom Map 1" and so on until saveDevice has no file
            // of that name. If the first two are taken, the default becomes "Custom Map 2". The
            // result is only the text prefilled in the prompt.
            for (int i = 0; i < int.MaxValue; i++) //pick a filename for the custom map that doesn't already exist
            {
                filename = "Custom Map " + i;
                if (!saveDevice.FileExists(filename))
                {
                    break;
                }
            }
            // The prompt is asynchronous, so this call returns at once. CompleteSavingMap runs
            // when the keyboard closes, and the prompt is shown for the controller passed as
            // caller.
            Guide.BeginShowKeyboardInput(caller, "Custom Map Name", "Enter a name for your custom map.", filename, CompleteSavingMap, null);
        }

        private void CompleteSavingMap(IAsyncResult result)
        {
            String name = Guide.EndShowKeyboardInput(result);
            // Every warning from an earlier attempt, including the capital warning, is removed
            // first. This brings the menu back to its three items before any new warning is added.
            while (inGameMenu.Count > 3)
            {
                inGameMenu.ucanttouchthis.Remove(inGameMenu[3]);
                inGameMenu.removeMenuItemShiftPos(inGameMenu[3]);
            }
            // A name is saved only if it is non-empty, every character can be drawn by the menu
            // font, and no file of that name exists. A successful save ends editing and returns to
            // the Decision stage.
            if (name != null && name != "" && inGameMenu.FontSupportsString(name) && !saveDevice.FileExists(name))
            {
                saveDevice.Save(name, SerializeCustomMap);
                cMap = null;
                gameState = GameState.Editor;
                editorStage = EditorStage.Decision;
            }
            //show a little warning on the start menu about the proper naming of maps
            else if (name != null && name != "")
            {
                // A rejected non-empty name shows both warnings, in slots 3 and 4, because the
                // code does not record which test failed. The editor is left paused.
                inGameMenu.addMenuItem("Enter only letters and numbers", new Vector2(450, 200 + (3 * menuItemSeparation)));
                // These warnings go to ucanttouchthis by their text, whereas the capital warning adds
                // the text read back from index 3.
                inGameMenu.ucanttouchthis.Add("Enter only letters and numbers");
                inGameMenu.addMenuItem("Do not duplicate file names", new Vector2(450, 200 + (4 * menuItemSeparation)));
                inGameMenu.ucanttouchthis.Add("Do not duplicate file names");
                gameState = GameState.Editor;
                editorStage = EditorStage.Pause;
            }
            else
            {
                // A null or empty name returns to the pause menu without any warning.
                gameState = GameState.Editor;
                editorStage = EditorStage.Pause;
            }
        }

        private void SerializeCustomMap(System.IO.Stream stream)
        {
            // Writes whatever cMap holds at the moment saveDevice invokes this callback.
            serializer.Serialize(stream, cMap);
        }

        private void LoadCustomMap(string fileName)
        {
            // saveDevice hands the opened stream to DeserializeCustomMap, and all of the game
            // setup happens in that callback.
            saveDevice.Load(fileName, DeserializeCustomMap);
        }

        private void DeserializeCustomMap(System.IO.Stream stream)
        {
            cMap = serializer.Deserialize(stream) as CustomMap;
            // BeginCustomGame runs before curMap is built from the stored Level. The capitals set
            // up below are taken from player1 and player2 after that call.
            BeginCustomGame();
            curMap = new Map(this, player1, player2, cMap.Level, true);
            // Music changes only when the game controls the media player. The current song is
            // stopped and repeating is switched on. The map's song then starts if sound is on and
            // nothing is playing.
            if (MediaPlayer.GameHasControl)
            {
                MediaPlayer.Stop();
                MediaPlayer.IsRepeating = true;
                if (sound && MediaPlayer.State != Microsoft.Xna.Framework.Media.MediaState.Playing)
                {
                    MediaPlayer.Play(curMap.song());
                    // This loop blocks until the media player reports Playing.
                    while (MediaPlayer.State != Microsoft.Xna.Framework.Media.MediaState.Playing) { }
                }
            }
            // Each capital gets its saved position before it is added as a structure, and
            // SetPlayerLocations receives the same two points.
            player1.MyCapital().Location = cMap.CapitolOne;
            player2.MyCapital().Location = cMap.CapitolTwo;
            curMap.SetPlayerLocations(cMap.CapitolOne, cMap.CapitolTwo);

            curMap.AddStructure(player1.MyCapital());
            curMap.AddStructure(player2.MyCapital());
            // Spires are always added, each built with null as its second argument. Quarries are
            // added only when golems is set, so a map saved with quarries loads without them
            // otherwise.
            foreach (Vector2 spire in cMap.Spires)
            {
                curMap.AddStructure(new Spire(this, null, spire));
            }
            if (golems)
            {
                foreach (Vector2 v in cMap.Quarries)
                {
                    curMap.AddStructure(new Quary(this, null, v));
                }
            }

            // Entities receives every structure of curMap, both capitals included. The loop runs
            // over a copied list rather than over curMap.Structures itself.
            List<Entity> structures = new List<Entity>(curMap.Structures);
            foreach (Entity entity in structures)
            {
                Entities.Add(entity);
            }

            // After the map is built, play begins, and editorStage returns to Decision for the
            // next visit to the editor.
            cMap = null; //Clear cached map.
            gameState = GameState.Playing;
            editorStage = EditorStage.Decision;
        }

        #endregion
    }
}
