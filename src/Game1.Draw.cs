/*
 * Renders one frame of whatever screen the game is showing, chosen from the game state, or from
 * the state saved before a pause while paused. All drawing goes through one sprite batch that is
 * opened at the start and closed at the end. Any state that changes the viewport ends and reopens
 * the batch first, so queued sprites are sent to the device under the viewport they were meant
 * for. A match draws the world in fixed layers with a camera offset per player. In two-player mode
 * that is done twice, once in each half-screen viewport, with the roles of the two players
 * swapped. Menus, the editor and the end screens draw a background, their menu object, previews
 * chosen by the highlighted name, and icons for connected controllers. All positions, timers and
 * selections come from fields that the rest of the class updates.
 */
#region Using Statements
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
#endregion


namespace Four_Corners
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
            /// <summary>
            /// With the default sprite sort, sprites are only rendered when End runs, and they use
            /// the viewport set at that moment. That is why every viewport change below comes right
            /// after an End and Begin pair, and why later draws cover earlier ones.
            /// </summary>
            protected override void Draw(GameTime gameTime)
            {
                spriteBatch.Begin();
                // The clear happens while the batch is open but still empty, so it wipes nothing
                // queued; queued sprites reach the device only at End.
                GraphicsDevice.Clear(Color.Black);
                // While paused, the screen is drawn as the state saved in beforeGuide, so the
                // picture behind the pause stays as it was. Paused has no case of its own and
                // would otherwise fall to default and draw nothing.
                GameState gState = (gameState == GameState.Paused) ? beforeGuide : gameState;
                switch (gState)
                {
                    case GameState.Playing:
                        // Each camera draws the same layers in this order: map, auras, capitals,
                        // locations and units, projectiles, spire tops with orbs, build arrow and
                        // bar, weather effects, enemy spirit, then the interface on top.
                        if (gameType == GameType.TwoPlayer)
                        {
                            // The border is drawn across the full worldScreen viewport. The End
                            // and Begin that follow push it to the device before the viewport
                            // changes; otherwise it would be rendered under player1VP.
                            GraphicsDevice.Viewport = worldScreen;
                            spriteBatch.Draw(worldBorder, new Vector2(0, 0), Color.White);
                            spriteBatch.End();
                            spriteBatch.Begin();
                            // Left camera: every world position from here on is shifted by
                            // player1's offset, which turns world coordinates into coordinates
                            // inside this viewport.
                            GraphicsDevice.Viewport = player1VP;
                            curMap.Draw(spriteBatch, player1.MyOffset());
                            // Auras come before capitals and entities so they lie underneath them.
                            // The viewing player's aura goes first and the other player's is drawn
                            // over it.
                            player1.DrawAura(spriteBatch, player1.MyOffset());
                            player2.DrawAura(spriteBatch, player1.MyOffset());
                            player1.DrawCapital(spriteBatch, player1.MyOffset());
                            player2.DrawCapital(spriteBatch, player1.MyOffset());
                            // Entities are drawn in list order, so a later entry covers an earlier
                            // one where they overlap. Entries whose kind is neither Location nor
                            // Unit are skipped in this pass.
                            foreach (Entity en in Entities)
                            {
                                if (en.kind == Entity.Kind.Location)
                                {
                                    // The cast relies on kind matching the runtime type; an entity
                                    // tagged Location that is not a Location object would throw
                                    // InvalidCastException here.
                                    Location l = (Location)en;
                                    l.Draw(spriteBatch, player1.MyOffset());
                                }
                                else if (en.kind == Entity.Kind.Unit)
                                {
                                    Unit u = (Unit)en;
                                    u.Draw(spriteBatch, player1.MyOffset());
                                }
                            }

                            // Projectiles come after all entities, so a unit or building never
                            // hides them.
                            foreach (Projectile p in projectiles)
                                p.Draw(spriteBatch, player1.MyOffset());

                            // A second pass over the same list draws each spire's top and its orbs
                            // after units and projectiles. Units therefore appear to pass behind
                            // the spire, while its base, drawn in the first pass, stays under
                            // them.
                            foreach (Entity en in Entities)
                            {
                                if (en.kind == Entity.Kind.Location)
                                {
                                    Location l = (Location)en;
                                    if (l.type == Location.Type.Spire)
                                    {
                                        // The top texture uses the same anchor as the base: the
                                        // spire's world position plus the camera offset. The cast
                                        // to Spire relies on every location of type Spire being a
                                        // Spire object.
                                        spriteBatch.Draw(l.MyTop(), new Vector2(l.MyPos().X + player1.MyOffset().X, l.MyPos().Y + player1.MyOffset().Y), Color.White);
                                        Spire spire = (Spire)l;
                                        // orbTimer is passed to every spire, so all orbs animate
                                        // from one shared clock.
                                        spire.DrawOrbs(spriteBatch, player1.MyOffset(), orbTimer);
                                    }
                                }
                            }

                            //DRAW SELECT ARROW
                            if (player1.IsBuildingUnit())
                            {
                                // The arrow sheet holds six frames side by side, so one frame is
                                // Width/6 wide and Width/12 is half a frame. Subtracting that
                                // centres the frame on the build rectangle. Subtracting the sheet
                                // height lifts the frame so its bottom edge sits at the
                                // rectangle's centre. Example: a 600-wide sheet and a build
                                // rectangle at x 200 with width 64 put the frame's left edge at
                                // 200 + 32 - 50 = 182, before the camera offset.
                                Vector2 loc = new Vector2(player1.MyBuildLoc().X + player1.MyBuildLoc().Width / 2 - selectArrowSheet.Width / 12 + player1.MyOffset().X, player1.MyBuildLoc().Y + player1.MyBuildLoc().Height / 2 - selectArrowSheet.Height + player1.MyOffset().Y);
                                Rectangle sourceRectangle;
                                // The frame is chosen by how far selectArrowTimer has run through
                                // SELECT_ARROW_SPEED. Above five sixths gives the last frame; at
                                // or below one sixth gives the first. At 55% of the cycle the
                                // timer passes the three-sixths test but not four-sixths, so frame
                                // 3 is used, starting at Width/6*3, which is 300 on a 600-wide
                                // sheet. Integer division drops any remainder of Width/6.
                                if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 5f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 5, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 4f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 4, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 3f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 3, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 2f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 2, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else
                                    sourceRectangle = new Rectangle(0, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);

                                // Only the chosen frame is drawn, at the centred position computed
                                // above.
                                spriteBatch.Draw(selectArrowSheet, loc, sourceRectangle, Color.White);

                                // Halving maps a build percentage from 0 to 100 onto the bar's 50
                                // two-pixel segments.
                                float percent = player1.BuildPercentage() / 2;
                                // The bar is anchored to the arrow. loc.X + Width/12 is the
                                // frame's centre line, and the bar starts 57 pixels left of it.
                                // Its top sits three quarters of the way down the sheet height,
                                // using integer division.
                                Vector2 barStart = new Vector2(loc.X + selectArrowSheet.Width / 12 - 57, loc.Y + selectArrowSheet.Height / 4 * 3);
                                // The backing plate is drawn 5 pixels up and to the left of the
                                // bar so it frames it.
                                spriteBatch.Draw(barBack, new Vector2(barStart.X - 5, barStart.Y - 5), Color.White);
                                // The empty track is drawn in grey first: the begin cap, 50 middle
                                // segments at offsets 7 to 105, and the end cap at 107, which is 7
                                // + 50 * 2.
                                spriteBatch.Draw(barBegin, barStart, Color.Gray);
                                for (int i = 0; i < 50; i++)
                                {
                                    spriteBatch.Draw(barMid, new Vector2(barStart.X + 7 + (i * 2), barStart.Y), Color.Gray);
                                }
                                spriteBatch.Draw(barEnd, new Vector2(barStart.X + 107, barStart.Y), Color.Gray);
                                // The gold fill goes over the grey track. The begin cap is always
                                // gold, even at zero progress.
                                spriteBatch.Draw(barBegin, barStart, Color.Gold);
                                // endPos marks where the gold end cap goes. It starts just after
                                // the begin cap at 7 and moves 2 pixels per filled segment.
                                int endPos = 7;
                                // Because i is compared with a float, a fractional percent rounds
                                // up to a whole segment. A percent of 22.5 draws 23 segments and
                                // puts the end cap at 7 + 46 = 53. A full 50 puts it at 107,
                                // exactly over the grey end cap. At zero the loop draws nothing
                                // and the gold end cap sits at 7.
                                for (int i = 0; i < percent; i++)
                                {
                                    spriteBatch.Draw(barMid, new Vector2(barStart.X + 7 + (i * 2), barStart.Y), Color.Gold);
                                    endPos += 2;
                                }

                                spriteBatch.Draw(barEnd, new Vector2(barStart.X + endPos, barStart.Y), Color.Gold);
                            }
                            //SNOW
                            if (player1.race == Player.Race.Winter)
                            {
                                // One snow effect serves both players. Its origin is moved to the
                                // top centre of the capital's rectangle, meaning its middle x and
                                // its top y. In the left view player1's capital is preferred, so
                                // if both players are Winter only player1's capital shows snow
                                // here.
                                Vector2 capitalTop = new Vector2(player1.MyCapital().Me().X + player1.MyCapital().Me().Width / 2, player1.MyCapital().Me().Y);
                                // The origin is set right before each draw because the same snow
                                // object is reused, with a different origin, in the right view
                                // later in this frame.
                                snow.origin = capitalTop;
                                snow.Draw(spriteBatch, player1.MyOffset());
                            }
                            else if (player2.race == Player.Race.Winter)
                            {
                                Vector2 capitalTop = new Vector2(player2.MyCapital().Me().X + player2.MyCapital().Me().Width / 2, player2.MyCapital().Me().Y);
                                snow.origin = capitalTop;
                                snow.Draw(spriteBatch, player1.MyOffset());
                            }
                            //END SNOW

                            //FALLING LEAVES
                            if (player1.race == Player.Race.Autumn)
                            {
                                // Falling leaves follow the same rule as snow. The shared
                                // fallingLeaves effect is moved to whichever capital belongs to an
                                // Autumn player, preferring player1 in this view.
                                Vector2 capitalTop = new Vector2(player1.MyCapital().Me().X + player1.MyCapital().Me().Width / 2, player1.MyCapital().Me().Y);
                                fallingLeaves.origin = capitalTop;
                                fallingLeaves.Draw(spriteBatch, player1.MyOffset());
                            }
                            else if (player2.race == Player.Race.Autumn)
                            {
                                Vector2 capitalTop = new Vector2(player2.MyCapital().Me().X + player2.MyCapital().Me().Width / 2, player2.MyCapital().Me().Y);
                                fallingLeaves.origin = capitalTop;
                                fallingLeaves.Draw(spriteBatch, player1.MyOffset());
                            }
                            //END FALLING LEAVES

                            //DRAW ENEMY SPIRIT
                            player2.MySpirit().DrawEnemySpirit(spriteBatch, player1.MyOffset());

                            // The interface and the player's own Draw take no camera offset, so
                            // they are placed in viewport coordinates and stay put as the camera
                            // moves. Drawn last, they cover the world.
                            playerInterface.Draw(spriteBatch, player1);
                            player1.Draw(spriteBatch);

                            // The left view's sprites are flushed while player1VP is still set,
                            // and the batch is then reopened for the right view.
                            spriteBatch.End();
                            spriteBatch.Begin();
                            // Right camera: the same layers again, using player2's offset and with
                            // the players' roles swapped. This half shows player2's aura first,
                            // player2's build arrow, player2's weather preference and player1's
                            // spirit as the enemy.
                            GraphicsDevice.Viewport = player2VP;
                            curMap.Draw(spriteBatch, player2.MyOffset());
                            player2.DrawAura(spriteBatch, player2.MyOffset());
                            player1.DrawAura(spriteBatch, player2.MyOffset());
                            player1.DrawCapital(spriteBatch, player2.MyOffset());
                            player2.DrawCapital(spriteBatch, player2.MyOffset());
                            // The entity pass matches the left view; only the offset differs, so
                            // both halves show the same world from different camera positions.
                            foreach (Entity en in Entities)
                            {
                                if (en.kind == Entity.Kind.Location)
                                {
                                    Location l = (Location)en;
                                    l.Draw(spriteBatch, player2.MyOffset());
                                }
                                else if (en.kind == Entity.Kind.Unit)
                                {
                                    Unit u = (Unit)en;
                                    u.Draw(spriteBatch, player2.MyOffset());
                                }
                            }

                            foreach (Projectile p in projectiles)
                                p.Draw(spriteBatch, player2.MyOffset());

                            // The spire tops and orbs use the same orbTimer value as the left
                            // view, so both halves show the orbs at the same animation step.
                            foreach (Entity en in Entities)
                            {
                                if (en.kind == Entity.Kind.Location)
                                {
                                    Location l = (Location)en;
                                    if (l.type == Location.Type.Spire)
                                    {
                                        spriteBatch.Draw(l.MyTop(), new Vector2(l.MyPos().X + player2.MyOffset().X, l.MyPos().Y + player2.MyOffset().Y), Color.White);
                                        Spire spire = (Spire)l;
                                        spire.DrawOrbs(spriteBatch, player2.MyOffset(), orbTimer);
                                    }
                                }
                            }

                            //DRAW SELECT ARROW
                            if (player2.IsBuildingUnit())
                            {
                                // Arrow placement and frame choice match the left view, using
                                // player2's build rectangle and offset. selectArrowTimer is
                                // shared, so both arrows animate in step.
                                Vector2 loc = new Vector2(player2.MyBuildLoc().X + player2.MyBuildLoc().Width / 2 - selectArrowSheet.Width / 12 + player2.MyOffset().X, player2.MyBuildLoc().Y + player2.MyBuildLoc().Height / 2 - selectArrowSheet.Height + player2.MyOffset().Y);
                                Rectangle sourceRectangle;
                                if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 5f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 5, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 4f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 4, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 3f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 3, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 2f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 2, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else
                                    sourceRectangle = new Rectangle(0, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);

                                spriteBatch.Draw(selectArrowSheet, loc, sourceRectangle, Color.White);

                                // player2's build progress drives this bar on the same scale: 0 to
                                // 100 maps onto 50 segments.
                                float percent = player2.BuildPercentage() / 2;
                                Vector2 barStart = new Vector2(loc.X + selectArrowSheet.Width / 12 - 57, loc.Y + selectArrowSheet.Height / 4 * 3);
                                spriteBatch.Draw(barBack, new Vector2(barStart.X - 5, barStart.Y - 5), Color.White);
                                spriteBatch.Draw(barBegin, barStart, Color.Gray);
                                for (int i = 0; i < 50; i++)
                                {
                                    spriteBatch.Draw(barMid, new Vector2(barStart.X + 7 + (i * 2), barStart.Y), Color.Gray);
                                }
                                spriteBatch.Draw(barEnd, new Vector2(barStart.X + 107, barStart.Y), Color.Gray);
                                spriteBatch.Draw(barBegin, barStart, Color.Gold);
                                int endPos = 7;
                                for (int i = 0; i < percent; i++)
                                {
                                    spriteBatch.Draw(barMid, new Vector2(barStart.X + 7 + (i * 2), barStart.Y), Color.Gold);
                                    endPos += 2;
                                }

                                spriteBatch.Draw(barEnd, new Vector2(barStart.X + endPos, barStart.Y), Color.Gold);
                            }
                            //SNOW
                            if (player2.race == Player.Race.Winter)
                            {
                                // Here player2's Winter capital takes priority. snow.origin was
                                // last set in the left view, so it must be set again before this
                                // draw.
                                Vector2 capitalTop = new Vector2(player2.MyCapital().Me().X + player2.MyCapital().Me().Width / 2, player2.MyCapital().Me().Y);
                                snow.origin = capitalTop;
                                snow.Draw(spriteBatch, player2.MyOffset());
                            }
                            else if (player1.race == Player.Race.Winter)
                            {
                                Vector2 capitalTop = new Vector2(player1.MyCapital().Me().X + player1.MyCapital().Me().Width / 2, player1.MyCapital().Me().Y);
                                snow.origin = capitalTop;
                                snow.Draw(spriteBatch, player2.MyOffset());
                            }
                            //END SNOW

                            //FALLING LEAVES
                            if (player2.race == Player.Race.Autumn)
                            {
                                // Leaves prefer player2's Autumn capital in this view, and the
                                // shared origin is reset for the same reason as snow.
                                Vector2 capitalTop = new Vector2(player2.MyCapital().Me().X + player2.MyCapital().Me().Width / 2, player2.MyCapital().Me().Y);
                                fallingLeaves.origin = capitalTop;
                                fallingLeaves.Draw(spriteBatch, player2.MyOffset());
                            }
                            else if (player1.race == Player.Race.Autumn)
                            {
                                Vector2 capitalTop = new Vector2(player1.MyCapital().Me().X + player1.MyCapital().Me().Width / 2, player1.MyCapital().Me().Y);
                                fallingLeaves.origin = capitalTop;
                                fallingLeaves.Draw(spriteBatch, player2.MyOffset());
                            }
                            //END FALLING LEAVES

                            //DRAW ENEMY SPIRIT
                            player1.MySpirit().DrawEnemySpirit(spriteBatch, player2.MyOffset());

                            // player2's interface and own sprites are drawn in player2VP
                            // coordinates, covering the right half.
                            playerInterface.Draw(spriteBatch, player2);
                            player2.Draw(spriteBatch);

                            // Flush the right half before going back to the screen viewport (the whole play area)
                            // for the divider.
                            spriteBatch.End();
                            spriteBatch.Begin();
                            GraphicsDevice.Viewport = screen;
                            // The divider is centred on x = 512 in screen coordinates (640 on the back buffer), where
                            // the two halves meet.
                            spriteBatch.Draw(divider, new Vector2(512 - divider.Width / 2, 0), Color.White);
                        }

                        else if (gameType == GameType.OnePlayer)
                        {

                            // Single-player uses the same border-then-flush step, then draws the
                            // whole world in the screen viewport.
                            GraphicsDevice.Viewport = worldScreen;
                            spriteBatch.Draw(worldBorder, new Vector2(0, 0), Color.White);
                            spriteBatch.End();
                            spriteBatch.Begin();
                            GraphicsDevice.Viewport = screen;
                            curMap.Draw(spriteBatch, player1.MyOffset());
                            // In single-player only player1's aura is drawn, while both capitals
                            // are.
                            player1.DrawAura(spriteBatch, player1.MyOffset());
                            player1.DrawCapital(spriteBatch, player1.MyOffset());
                            player2.DrawCapital(spriteBatch, player1.MyOffset());
                            // The entity, projectile and spire passes match the two-player left
                            // view, all shifted by player1's offset, since there is only one
                            // camera.
                            foreach (Entity en in Entities)
                            {
                                if (en.kind == Entity.Kind.Location)
                                {
                                    Location l = (Location)en;
                                    l.Draw(spriteBatch, player1.MyOffset());
                                }
                                else if (en.kind == Entity.Kind.Unit)
                                {
                                    Unit u = (Unit)en;
                                    u.Draw(spriteBatch, player1.MyOffset());
                                }
                            }

                            foreach (Projectile p in projectiles)
                                p.Draw(spriteBatch, player1.MyOffset());

                            foreach (Entity en in Entities)
                            {
                                if (en.kind == Entity.Kind.Location)
                                {
                                    Location l = (Location)en;
                                    if (l.type == Location.Type.Spire)
                                    {
                                        spriteBatch.Draw(l.MyTop(), new Vector2(l.MyPos().X + player1.MyOffset().X, l.MyPos().Y + player1.MyOffset().Y), Color.White);
                                        Spire spire = (Spire)l;
                                        spire.DrawOrbs(spriteBatch, player1.MyOffset(), orbTimer);
                                    }
                                }
                            }

                            //DRAW SELECT ARROW
                            if (player1.IsBuildingUnit())
                            {
                                // The arrow and bar only ever show player1's build here, so
                                // player2's build progress has no marker in this mode.
                                Vector2 loc = new Vector2(player1.MyBuildLoc().X + player1.MyBuildLoc().Width / 2 - selectArrowSheet.Width / 12 + player1.MyOffset().X, player1.MyBuildLoc().Y + player1.MyBuildLoc().Height / 2 - selectArrowSheet.Height + player1.MyOffset().Y);
                                Rectangle sourceRectangle;
                                if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 5f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 5, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 4f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 4, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 3f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 3, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f * 2f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6 * 2, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else if (selectArrowTimer > SELECT_ARROW_SPEED / 6f)
                                    sourceRectangle = new Rectangle(selectArrowSheet.Width / 6, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);
                                else
                                    sourceRectangle = new Rectangle(0, 0, selectArrowSheet.Width / 6, selectArrowSheet.Height);

                                spriteBatch.Draw(selectArrowSheet, loc, sourceRectangle, Color.White);

                                float percent = player1.BuildPercentage() / 2;
                                Vector2 barStart = new Vector2(loc.X + selectArrowSheet.Width / 12 - 57, loc.Y + selectArrowSheet.Height / 4 * 3);
                                spriteBatch.Draw(barBack, new Vector2(barStart.X - 5, barStart.Y - 5), Color.White);
                                spriteBatch.Draw(barBegin, barStart, Color.Gray);
                                for (int i = 0; i < 50; i++)
                                {
                                    spriteBatch.Draw(barMid, new Vector2(barStart.X + 7 + (i * 2), barStart.Y), Color.Gray);
                                }
                                spriteBatch.Draw(barEnd, new Vector2(barStart.X + 107, barStart.Y), Color.Gray);
                                spriteBatch.Draw(barBegin, barStart, Color.Gold);
                                int endPos = 7;
                                for (int i = 0; i < percent; i++)
                                {
                                    spriteBatch.Draw(barMid, new Vector2(barStart.X + 7 + (i * 2), barStart.Y), Color.Gold);
                                    endPos += 2;
                                }

                                spriteBatch.Draw(barEnd, new Vector2(barStart.X + endPos, barStart.Y), Color.Gold);
                            }
                            //SNOW
                            if (player1.race == Player.Race.Winter)
                            {
                                // Weather uses the same preference as the two-player left view:
                                // player1's capital first, and player2's only if player1 does not
                                // match.
                                Vector2 capitalTop = new Vector2(player1.MyCapital().Me().X + player1.MyCapital().Me().Width / 2, player1.MyCapital().Me().Y);
                                snow.origin = capitalTop;
                                snow.Draw(spriteBatch, player1.MyOffset());
                            }
                            else if (player2.race == Player.Race.Winter)
                            {
                                Vector2 capitalTop = new Vector2(player2.MyCapital().Me().X + player2.MyCapital().Me().Width / 2, player2.MyCapital().Me().Y);
                                snow.origin = capitalTop;
                                snow.Draw(spriteBatch, player1.MyOffset());
                            }
                            //END SNOW

                            //FALLING LEAVES
                            if (player1.race == Player.Race.Autumn)
                            {
                                Vector2 capitalTop = new Vector2(player1.MyCapital().Me().X + player1.MyCapital().Me().Width / 2, player1.MyCapital().Me().Y);
                                fallingLeaves.origin = capitalTop;
                                fallingLeaves.Draw(spriteBatch, player1.MyOffset());
                            }
                            else if (player2.race == Player.Race.Autumn)
                            {
                                Vector2 capitalTop = new Vector2(player2.MyCapital().Me().X + player2.MyCapital().Me().Width / 2, player2.MyCapital().Me().Y);
                                fallingLeaves.origin = capitalTop;
                                fallingLeaves.Draw(spriteBatch, player1.MyOffset());
                            }
                            //END FALLING LEAVES


                            playerInterface.Draw(spriteBatch, player1);
                            // player1's sprites are drawn, then the interface is drawn again for
                            // player2, whose own Draw is not called in this mode. No enemy spirit
                            // is drawn here either.
                            player1.Draw(spriteBatch);
                            playerInterface.Draw(spriteBatch, player2);
                        }

                        // The match leaves the batch open with the screen viewport set; the single
                        // End after the switch submits it.
                        break;
                    case GameState.GameOver:
                        // The stats screen draws in the screen viewport, so whatever viewport was
                        // set earlier in the frame is reset here.
                        GraphicsDevice.Viewport = screen;
                        spriteBatch.Draw(gameOverScreen, new Vector2(0, 0), Color.White);
                        // Two orbs head the columns and are tinted with each player's colour.
                        // player1's stats sit at x 642 under the orb at 612, and player2's at x
                        // 887 under the orb at 852.
                        spriteBatch.Draw(gameOverOrb, new Vector2(612f, 100), player1.myColor);
                        spriteBatch.Draw(gameOverOrb, new Vector2(852f, 100), player2.myColor);
                        // The victory graphic sits 25 pixels left of and 40 pixels above the
                        // winning orb. Any winner value other than Player1 puts it over the
                        // right-hand orb.
                        if (winner == Player.Controller.Player1)
                            spriteBatch.Draw(victoryGraphic, new Vector2(587, 60), Color.White);
                        else 
                            spriteBatch.Draw(victoryGraphic, new Vector2(827, 60), Color.White);
                        //Drawing Stats                     
                        //Units Created
                        spriteBatch.DrawString(bigFont, player1.unitsMade.ToString(), new Vector2(642f, 248f), Color.Black);
                        // Each stat row uses one y value for both columns; the four rows run at
                        // 248, 305, 360 and 412.
                        spriteBatch.DrawString(bigFont, player2.unitsMade.ToString(), new Vector2(887f, 248f), Color.Black);
                        //Spires
                        spriteBatch.DrawString(bigFont, player1.numberOfSpires.ToString(), new Vector2(642f, 305f), Color.Black);
                        spriteBatch.DrawString(bigFont, player2.numberOfSpires.ToString(), new Vector2(887f, 305f), Color.Black);
                        //Golems
                        spriteBatch.DrawString(bigFont, player1.numberOfGolems.ToString(), new Vector2(642f, 360f), Color.Black);
                        spriteBatch.DrawString(bigFont, player2.numberOfGolems.ToString(), new Vector2(887f, 360f), Color.Black);
                        //Units Destroyed
                        spriteBatch.DrawString(bigFont, player1.unitsSlain.ToString(), new Vector2(642f, 412f), Color.Black);
                        spriteBatch.DrawString(bigFont, player2.unitsSlain.ToString(), new Vector2(887f, 412f), Color.Black);
                        //Game Time
                        int sec = (int)seconds; string ss = "00";
                        // Seconds are truncated and padded to two digits, so 7.8 seconds becomes
                        // "07". Minutes are printed unpadded, so 3 minutes and 7.8 seconds reads
                        // 3:07. The starting "00" is always replaced by one of the two branches.
                        if (sec < 10)
                            ss = "0" + sec.ToString();
                        else ss = sec.ToString();
                        // The game time gets its own row at x 745, between the two stat columns.
                        spriteBatch.DrawString(bigFont, minutes.ToString() + ":" + ss, new Vector2(745, 182), Color.Black);
                        break;

                    case GameState.Editor:
                        // The editor draws one of five stages. Decision, load and map are menus
                        // over the level-selection background; structures and pause draw the map
                        // being edited.
                        if (editorStage == EditorStage.Decision)
                        {
                            // The batch, still empty at this point, is flushed before switching to
                            // worldScreen. Everything this stage draws then renders under that
                            // viewport, which stays set until the final End.
                            spriteBatch.End();
                            spriteBatch.Begin();
                            GraphicsDevice.Viewport = worldScreen;
                            // The preview uses the same point as level select and the other editor
                            // stages, so it does not jump between screens.
                            Vector2 editorMiniMapPos = new Vector2(722, 234);
                            //Level Selection Background
                            spriteBatch.Draw(levelSelectionBack, new Vector2(0, 0), Color.White);
                            editorDecision.Draw(spriteBatch);
                            // customMini is drawn as the preview in this stage whatever menu item
                            // is highlighted.
                            spriteBatch.Draw(customMini, editorMiniMapPos, Color.White);
                            // A controller icon appears for each player slot that has an index
                            // whose pad reports connected: slot one at x 552, slot two at 658. The
                            // nullable index is cast to PlayerIndex only after the null test.
                            // GetState is read every frame, so an unplugged pad loses its icon on
                            // the next draw.
                            if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                            {
                                spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                            }
                            if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                            {
                                spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                            }
                        }
                        else if (editorStage == EditorStage.LoadMap)
                        {
                            // This stage sets no viewport, so drawing uses whichever viewport the
                            // device still holds from earlier.
                            Vector2 editorMiniMapPos = new Vector2(722, 234);
                            spriteBatch.Draw(levelSelectionBack, new Vector2(0, 0), Color.White);
                            customMapSelect.Draw(spriteBatch);
                            spriteBatch.Draw(customMini, editorMiniMapPos, Color.White);
                            // While a delete awaits confirmation, the prompt asks for A to confirm
                            // or B to cancel. The button icons are placed into the blank runs
                            // inside the text.
                            if (checkDeleteSave)
                            {
                                spriteBatch.DrawString(editorFont, "Are you sure?\nConfirm              Cancel", new Vector2(150f, 550f), Color.White);
                                spriteBatch.Draw(Abutton, new Vector2(270f, 580f), Color.White);
                                spriteBatch.Draw(Bbutton, new Vector2(430f, 580f), Color.White);
                            }
                            else
                            {
                                // Otherwise a standing hint shows the X button icon in the gap of
                                // the sentence.
                                spriteBatch.DrawString(editorFont, "Press                 to delete file", new Vector2(150f, 550f), Color.White);
                                spriteBatch.Draw(Xbutton, new Vector2(250f, 550f), Color.White);
                            }
                            //page up
                            if (customMapTopIndex > 0)
                            {
                                // The list shows five rows at a time, starting at
                                // customMapTopIndex. The up arrow appears whenever rows are
                                // scrolled off the top, 50 pixels left of the first row.
                                spriteBatch.Draw(upArrow, new Vector2(menuStartPosition.X - 50, menuStartPosition.Y), Color.White);
                            }
                            //page down
                            if (customMaps.Count > 5 && customMapTopIndex + 5 < customMaps.Count)
                            {
                                // The down arrow appears when rows remain below the fifth visible
                                // one, and is placed at the sixth row's slot. With 8 maps and a
                                // top index of 2, 2 + 5 = 7 is less than 8, so it shows. At top
                                // index 3, 8 is not less than 8, so it hides.
                                spriteBatch.Draw(downArrow, new Vector2(menuStartPosition.X - 50, menuStartPosition.Y + menuItemSeparation * 5), Color.White);
                            }
                            if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                            {
                                spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                            }
                            if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                            {
                                spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                            }
                        }
                        else if (editorStage == EditorStage.Map)
                        {
                            //Level Selection Background
                            spriteBatch.Draw(levelSelectionBack, new Vector2(0, 0), Color.White);
                            customMapBGSelect.Draw(spriteBatch);
                            // Create screen for minimap
                            Vector2 editorMiniMapPos = new Vector2(722, 234);
                            // The bare minimap for the highlighted background name is drawn. The
                            // match is an exact string comparison, so any name other than these
                            // five draws no preview. The tests are separate ifs, but a single name
                            // can match only one.
                            if (customMapBGSelect.getSelectedName() == "Level 1")
                            {
                                spriteBatch.Draw(miniMap1Bare, editorMiniMapPos, Color.White);
                            }
                            // Case: Level 2 Selected
                            if (customMapBGSelect.getSelectedName() == "Level 2")
                            {
                                spriteBatch.Draw(miniMap2Bare, editorMiniMapPos, Color.White);
                            }

                            // Case: Level 3 Selected
                            if (customMapBGSelect.getSelectedName() == "Level 3")
                            {
                                spriteBatch.Draw(miniMap3Bare, editorMiniMapPos, Color.White);
                            }

                            // Case: Level 4 Selected
                            if (customMapBGSelect.getSelectedName() == "Level 4")
                            {
                                spriteBatch.Draw(miniMap4Bare, editorMiniMapPos, Color.White);
                            }

                            // Case: Level 5 Selected
                            if (customMapBGSelect.getSelectedName() == "Level 5")
                            {
                                spriteBatch.Draw(miniMap5Bare, editorMiniMapPos, Color.White);
                            }
                            // Controller icons follow the same rule as the other editor stages: an
                            // assigned index and a connected pad.
                            if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                            {
                                spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                            }
                            if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                            {
                                spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                            }
                        }
                        else if (editorStage == EditorStage.Structures || editorStage == EditorStage.Pause)
                        {
                            // The empty batch is flushed before worldScreen is set, and the border
                            // is flushed under it. The edited map is then drawn in the screen
                            // viewport.
                            spriteBatch.End();
                            spriteBatch.Begin();
                            GraphicsDevice.Viewport = worldScreen;
                            spriteBatch.Draw(worldBorder, new Vector2(0, 0), Color.White);
                            spriteBatch.End();
                            spriteBatch.Begin();
                            GraphicsDevice.Viewport = screen;
                            // The map background needs both itself and the cursor, whose Offset
                            // serves as the editor's camera shift.
                            if (mapBG != null && cursor != null)
                                mapBG.Draw(spriteBatch, cursor.Offset);
                            // The editor frame goes over the map, and the structure buttons go on
                            // top of that.
                            spriteBatch.Draw(editorBorder, new Vector2(0, 0), Color.White);

                            float yval = 5;

                            // A capitol button is greyed once that capitol has a position other
                            // than Vector2.Zero and is not the structure being carried. A zero
                            // vector means not placed yet, so a capitol stored exactly at the
                            // origin reads as unplaced.
                            if(cMap.CapitolOne != Vector2.Zero && activeStructure != capitol1Button)
                                spriteBatch.Draw(capitol1Button, new Vector2(205, yval), Color.Gray);
                            else
                                spriteBatch.Draw(capitol1Button, new Vector2(205, yval), Color.White);

                            if (cMap.CapitolTwo != Vector2.Zero && activeStructure != capitol2Button)
                                spriteBatch.Draw(capitol2Button, new Vector2(410, yval), Color.Gray);
                            else
                                spriteBatch.Draw(capitol2Button, new Vector2(410, yval), Color.White);

                            // Spire and golem buttons are never greyed, matching their lists,
                            // which can hold any number of positions.
                            spriteBatch.Draw(spireButton, new Vector2(614, yval), Color.White);
                            spriteBatch.Draw(golemButton, new Vector2(819, yval), Color.White);

                            // editorShowDPad chooses between the directional-pad guide at (20, 80)
                            // and the RB hint at (60, 120).
                            if (editorShowDPad)
                                spriteBatch.Draw(editorDPad, new Vector2(20, 80), Color.White);
                            else
                                spriteBatch.Draw(RB, new Vector2(60, 120), Color.White);

                            if (cMap != null)
                            {
                                // Placed structures are drawn with their button textures at their
                                // stored world positions, shifted by the cursor offset so they
                                // scroll with the map. Spires and quarries go first, and the two
                                // capitols over them.
                                foreach (Vector2 spire in cMap.Spires)
                                {
                                    spriteBatch.Draw(spireButton, new Vector2(spire.X + cursor.Offset.X, spire.Y + cursor.Offset.Y), Color.White);
                                }

                                foreach (Vector2 golem in cMap.Quarries)
                                {
                                    spriteBatch.Draw(golemButton, new Vector2(golem.X + cursor.Offset.X, golem.Y + cursor.Offset.Y), Color.White);
                                }


                                if (cMap.CapitolOne != Vector2.Zero)
                                {
                                    spriteBatch.Draw(capitol1Button, new Vector2(cMap.CapitolOne.X + cursor.Offset.X, cMap.CapitolOne.Y + cursor.Offset.Y), Color.White);
                                }
                                if (cMap.CapitolTwo != Vector2.Zero)
                                {
                                    spriteBatch.Draw(capitol2Button, new Vector2(cMap.CapitolTwo.X + cursor.Offset.X, cMap.CapitolTwo.Y + cursor.Offset.Y), Color.White);
                                }

                            }

                            // While a structure is being carried, its texture replaces the cursor,
                            // with its top-left corner on the centre point of the cursor's
                            // rectangle. Otherwise the cursor itself is drawn if it exists.
                            if (activeStructure != null)
                            {
                                spriteBatch.Draw(activeStructure, new Vector2(cursor.MyCenter().Center.X, cursor.MyCenter().Center.Y), Color.White);
                            }
                            else if (cursor != null)
                                cursor.Draw(spriteBatch);

                            // The pause menu is drawn last so its background and items cover the
                            // whole editor view.
                            if (editorStage == EditorStage.Pause)
                            {
                                spriteBatch.Draw(inGameMenuBG, new Vector2(0, 0), Color.White);

                                inGameMenu.Draw(spriteBatch);
                            }
                        }
                        break;
                    case GameState.LevelSelect:
                        //Level Selection Background
                        spriteBatch.Draw(levelSelectionBack, new Vector2(0, 0), Color.White);
                        // The menu is drawn over the background, and the preview for the
                        // highlighted level is drawn after it.
                        levelSelect.Draw(spriteBatch);
                        // Create screen for minimap
                        Vector2 miniMapPos = new Vector2(722, 234);
                              
                        // Case: Level 1 Selected
                        
                            if (levelSelect.getSelectedName() == "Level 1")
                            {
                                // This is the same name lookup as the editor's map stage, but with
                                // the full minimaps. "Level 6" shows customMini instead of a
                                // numbered image.
                                spriteBatch.Draw(miniMap1, miniMapPos, Color.White);
                            }
                        
                        // Case: Level 2 Selected
                        if (levelSelect.getSelectedName() == "Level 2")
                        {
                            spriteBatch.Draw(miniMap2, miniMapPos, Color.White);
                        }
   
                        // Case: Level 3 Selected
                        if (levelSelect.getSelectedName() == "Level 3")
                        {
                            spriteBatch.Draw(miniMap3, miniMapPos, Color.White);
                        }
                                
                        // Case: Level 4 Selected
                        if (levelSelect.getSelectedName() == "Level 4")
                            {
                                spriteBatch.Draw(miniMap4, miniMapPos, Color.White);
                            }
                        
                        // Case: Level 5 Selected
                        if (levelSelect.getSelectedName() == "Level 5")
                        {
                            spriteBatch.Draw(miniMap5, miniMapPos, Color.White);
                        }

                        // Case: Level 6 Selected
                        if (levelSelect.getSelectedName() == "Level 6")
                        {
                            spriteBatch.Draw(customMini, miniMapPos, Color.White);
                        }
                        
                        // Controller icons follow the same connected-pad rule as the other menus.
                        if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                        }
                        if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                        }
                        break;

                    case GameState.RaceSelect:
                        //Level Selection Background
                        spriteBatch.Draw(raceSelectionBack, new Vector2(0, 0), Color.White);
                        // The race menu is drawn first. The three sample units of the highlighted
                        // race follow so they appear over it. A name other than the four races
                        // draws no units.
                        raceSelect.Draw(spriteBatch);

                        if (raceSelect.getSelectedName() == "Winter")
                        {
                            // popOne is the front unit's spot, with popTwo to its left and
                            // popThree to its right. The side units are raised by their own height
                            // minus 25, so their bottoms land 25 pixels below popOne. With six
                            // frames per sheet, Width/6 is one frame's width, and the 10-pixel
                            // adjustments pull the side units in toward the middle.
                            Vector2 popOne = new Vector2(813, 365);
                            Vector2 popTwo = new Vector2(popOne.X - winterTwo.Width / 6 + 10, popOne.Y - winterTwo.Height + 25);
                            Vector2 popThree = new Vector2(popOne.X + winterOne.Width / 6 - 10, popOne.Y - winterThree.Height + 25);
                            Rectangle sourceRectangle;
                            // unitAnimationTimer picks the frame by sixths of 1. Above 5/6 gives
                            // the sixth frame; at or below 1/6 gives the first. At 0.4 the timer
                            // passes 2/6 (about 0.333) but not 3/6, so frame 2 is used, starting
                            // at Width/6*2.
                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(winterTwo.Width / 6 * 5, 0, winterTwo.Width / 6, winterTwo.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(winterTwo.Width / 6 * 4, 0, winterTwo.Width / 6, winterTwo.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(winterTwo.Width / 6 * 3, 0, winterTwo.Width / 6, winterTwo.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(winterTwo.Width / 6 * 2, 0, winterTwo.Width / 6, winterTwo.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(winterTwo.Width / 6, 0, winterTwo.Width / 6, winterTwo.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, winterTwo.Width / 6, winterTwo.Height);

                            // The left unit goes first and the right unit second, and the front
                            // unit is drawn last so it overlaps the two behind it.
                            spriteBatch.Draw(winterTwo, popTwo, sourceRectangle, Color.White);

                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(winterThree.Width / 6 * 5, 0, winterThree.Width / 6, winterThree.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(winterThree.Width / 6 * 4, 0, winterThree.Width / 6, winterThree.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(winterThree.Width / 6 * 3, 0, winterThree.Width / 6, winterThree.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(winterThree.Width / 6 * 2, 0, winterThree.Width / 6, winterThree.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(winterThree.Width / 6, 0, winterThree.Width / 6, winterThree.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, winterThree.Width / 6, winterThree.Height);

                            spriteBatch.Draw(winterThree, popThree, sourceRectangle, Color.White);

                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(winterOne.Width / 6 * 5, 0, winterOne.Width / 6, winterOne.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(winterOne.Width / 6 * 4, 0, winterOne.Width / 6, winterOne.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(winterOne.Width / 6 * 3, 0, winterOne.Width / 6, winterOne.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(winterOne.Width / 6 * 2, 0, winterOne.Width / 6, winterOne.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(winterOne.Width / 6, 0, winterOne.Width / 6, winterOne.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, winterOne.Width / 6, winterOne.Height);

                            // The front Winter unit uses the same timer and frame thresholds as
                            // the side units, so all three animate in step.
                            spriteBatch.Draw(winterOne, popOne, sourceRectangle, Color.White);
                        }
                        else if (raceSelect.getSelectedName() == "Autumn")
                        {
                            // Autumn offsets its side units differently. popTwo shifts left by one
                            // frame of autumnTwo, and popThree shifts right by the full width of
                            // autumnOne.
                            Vector2 popOne = new Vector2(813, 365);
                            Vector2 popTwo = new Vector2(popOne.X - autumnTwo.Width / 6, popOne.Y - autumnTwo.Height + 25);
                            Vector2 popThree = new Vector2(popOne.X + autumnOne.Width, popOne.Y - autumnThree.Height + 25);
                            Rectangle sourceRectangle;
                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(autumnTwo.Width / 6 * 5, 0, autumnTwo.Width / 6, autumnTwo.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(autumnTwo.Width / 6 * 4, 0, autumnTwo.Width / 6, autumnTwo.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(autumnTwo.Width / 6 * 3, 0, autumnTwo.Width / 6, autumnTwo.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(autumnTwo.Width / 6 * 2, 0, autumnTwo.Width / 6, autumnTwo.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(autumnTwo.Width / 6, 0, autumnTwo.Width / 6, autumnTwo.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, autumnTwo.Width / 6, autumnTwo.Height);

                            spriteBatch.Draw(autumnTwo, popTwo, sourceRectangle, Color.White);

                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(autumnThree.Width / 6 * 5, 0, autumnThree.Width / 6, autumnThree.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(autumnThree.Width / 6 * 4, 0, autumnThree.Width / 6, autumnThree.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(autumnThree.Width / 6 * 3, 0, autumnThree.Width / 6, autumnThree.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(autumnThree.Width / 6 * 2, 0, autumnThree.Width / 6, autumnThree.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(autumnThree.Width / 6, 0, autumnThree.Width / 6, autumnThree.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, autumnThree.Width / 6, autumnThree.Height);

                            spriteBatch.Draw(autumnThree, popThree, sourceRectangle, Color.White);

                            // autumnOne is drawn whole, with no source rectangle, unlike the two
                            // animated side units behind it.
                            spriteBatch.Draw(autumnOne, popOne, Color.White);
                        }
                        else if (raceSelect.getSelectedName() == "Spring")
                        {
                            // Spring's units are drawn whole, with no animation frames. The front
                            // spot is 10 pixels lower than for the other races, and the side units
                            // are raised by their height minus 15. The left unit shifts by its own
                            // width and the right unit by the front texture's width.
                            Vector2 popOne = new Vector2(813, 375);
                            Vector2 popTwo = new Vector2(popOne.X - springTwo.Width, popOne.Y - springTwo.Height + 15);
                            Vector2 popThree = new Vector2(popOne.X + springOne.Width, popOne.Y - springThree.Height + 15);

                            spriteBatch.Draw(springTwo, popTwo, Color.White);
                            spriteBatch.Draw(springThree, popThree, Color.White);

                            spriteBatch.Draw(springOne, popOne, Color.White);
                        }
                        else if (raceSelect.getSelectedName() == "Summer")
                        {
                            // Summer uses the same placement and frame rule as Winter, with its
                            // own three sheets.
                            Vector2 popOne = new Vector2(813, 365);
                            Vector2 popTwo = new Vector2(popOne.X - summerTwo.Width / 6 + 10, popOne.Y - summerTwo.Height + 25);
                            Vector2 popThree = new Vector2(popOne.X + summerOne.Width / 6 - 10, popOne.Y - summerThree.Height + 25);
                            Rectangle sourceRectangle;
                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(summerTwo.Width / 6 * 5, 0, summerTwo.Width / 6, summerTwo.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(summerTwo.Width / 6 * 4, 0, summerTwo.Width / 6, summerTwo.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(summerTwo.Width / 6 * 3, 0, summerTwo.Width / 6, summerTwo.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(summerTwo.Width / 6 * 2, 0, summerTwo.Width / 6, summerTwo.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(summerTwo.Width / 6, 0, summerTwo.Width / 6, summerTwo.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, summerTwo.Width / 6, summerTwo.Height);

                            spriteBatch.Draw(summerTwo, popTwo, sourceRectangle, Color.White);

                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(summerThree.Width / 6 * 5, 0, summerThree.Width / 6, summerThree.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(summerThree.Width / 6 * 4, 0, summerThree.Width / 6, summerThree.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(summerThree.Width / 6 * 3, 0, summerThree.Width / 6, summerThree.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(summerThree.Width / 6 * 2, 0, summerThree.Width / 6, summerThree.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(summerThree.Width / 6, 0, summerThree.Width / 6, summerThree.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, summerThree.Width / 6, summerThree.Height);

                            spriteBatch.Draw(summerThree, popThree, sourceRectangle, Color.White);

                            if (unitAnimationTimer > 5 / 6f)
                                sourceRectangle = new Rectangle(summerOne.Width / 6 * 5, 0, summerOne.Width / 6, summerOne.Height);
                            else if (unitAnimationTimer > 4 / 6f)
                                sourceRectangle = new Rectangle(summerOne.Width / 6 * 4, 0, summerOne.Width / 6, summerOne.Height);
                            else if (unitAnimationTimer > 3 / 6f)
                                sourceRectangle = new Rectangle(summerOne.Width / 6 * 3, 0, summerOne.Width / 6, summerOne.Height);
                            else if (unitAnimationTimer > 2 / 6f)
                                sourceRectangle = new Rectangle(summerOne.Width / 6 * 2, 0, summerOne.Width / 6, summerOne.Height);
                            else if (unitAnimationTimer > 1 / 6f)
                                sourceRectangle = new Rectangle(summerOne.Width / 6, 0, summerOne.Width / 6, summerOne.Height);
                            else
                                sourceRectangle = new Rectangle(0, 0, summerOne.Width / 6, summerOne.Height);

                            spriteBatch.Draw(summerOne, popOne, sourceRectangle, Color.White);
                        }

                        // The controller icons are drawn after the units, so they cover them if
                        // the two overlap.
                        if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                        }
                        if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                        }
                        break;

                    case GameState.DifficultySelect:
                        //Level Selection Background
                        spriteBatch.Draw(mainMenuBack, new Vector2(0, 0), Color.White);
                        // Difficulty selection reuses the main menu background, with the usual
                        // controller icons after the menu.
                        difficultySelect.Draw(spriteBatch);
                        if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                        }
                        if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                        }
                        break;

                    case GameState.Title:
                        // The title image is stretched to the whole 1280 by 720 back buffer, whatever its own
                        // size.
                        spriteBatch.Draw(titleScreen, new Rectangle(0, 0, worldScreen.Width, worldScreen.Height), Color.White);
                        break;

                    case GameState.Ending:
                        // Ending draws nothing, leaving only the cleared frame.
                        break;

                    case GameState.Splash:
                        // The splash background is stretched to the worldScreen size. The four
                        // season images are drawn at positions held in fields, so they can move
                        // between frames without changes here.
                        spriteBatch.Draw(splashBack, new Rectangle(0, 0, worldScreen.Width, worldScreen.Height), Color.White);
                        spriteBatch.Draw(splashSpring, splashSpringPos, Color.White);
                        spriteBatch.Draw(splashWinter, splashWinterPos, Color.White);
                        spriteBatch.Draw(splashSummer, splashSummerPos, Color.White);
                        spriteBatch.Draw(splashAutumn, splashAutumnPos, Color.White);
                        // splashFront is centred on (640, 360) using integer halves of its size; a
                        // 400 by 200 image would land at (440, 260). It is drawn last so it covers
                        // the season images.
                        spriteBatch.Draw(splashFront, new Vector2(640 - splashFront.Width / 2, 360 - splashFront.Height / 2), Color.White);
                        break; 
                       
                    case GameState.Instructions:
                        // instructionScreenIndex must stay within the instructions collection,
                        // since the page it picks is drawn at the top-left corner with no range
                        // check here.
                        spriteBatch.Draw(instructions[instructionScreenIndex], new Vector2(0, 0), Color.White);
                        break;

                    case GameState.Credits:
						// The credits list is rebuilt on every frame this state is shown.
						List<string> names = new List<string>();
						names.Add("Thank you to all of the following:");
						names.Add("Herzog Zwei, for the game's inspiration.");
						names.Add("Alex Example - Programming, Menu Systems, Sound");
						names.Add("Sam Sample - Graphics, Game Design, Programming");
						names.Add("Chuck Norris");
						names.Add("FreeSound.org for the following:");
                        names.Add("SoundUserOne (http://sounduser1.example/)\nweirdbreath.wav (http://www.freesound.org/samplesViewSingle.php?id=25714)");
                        names.Add("SoundUserTwo (http://sounduser2.example/)\nBLOOPF04.aif (http://www.freesound.org/samplesViewSingle.php?id=5296)");
                        names.Add("SoundUserThree (http://sounduser3.example/)\nmorning_in_the_forest_2007_04_15.wav(http://www.freesound.org/samplesViewSingle.php?id=33827)\nevening in the forest.wav(http://www.freesound.org/samplesViewSingle.php?id=18765)");
                        names.Add("SoundUserFour (http://sounduser4.example/)\ndeathr.wav (http://www.freesound.org/samplesViewSingle.php?id=76961)\ndeathb.wav (http://www.freesound.org/samplesViewSingle.php?id=76957)");
                        names.Add("SoundUserFive (http://sounduser5.example/)\ncutthroat.wav (http://www.freesound.org/samplesViewSingle.php?id=40839)\nbleeeh.wav (http://www.freesound.org/samplesViewSingle.php?id=40838)");
                        names.Add("SoundUserSix (http://sounduser6.example/)\nGuillottine test 02.ogg(http://www.freesound.org/samplesViewSingle.php?id=30187)");
                        names.Add("SoundUserSeven (http://sounduser7.example/)\nquickstab1.wav (http://www.freesound.org/samplesViewSingle.php?id=63985)");
                        names.Add("SoundUserEight (http://sounduser8.example/)\nArrow.wav (http://www.freesound.org/samplesViewSingle.php?id=94692)");
                        names.Add("SoundUserNine (http://sounduser9.example/)\nbow_sound.wav (http://www.freesound.org/samplesViewSingle.php?id=54)");
                        names.Add("SoundUserTen (http://sounduser10.example/)\narrow_whoosh.ogg (http://www.freesound.org/samplesViewSingle.php?id=50773)");
						names.Add("http://easystorage.codeplex.com/");
						names.Add("Press B to go back to the main menu.");
                        // The list starts at y = 720 - creditsOffset, and each entry sits 100
                        // pixels below the one before. Raising creditsOffset therefore scrolls the
                        // whole list upward together. With an offset of 300, the first entry is at
                        // y 420 and the second at 520.
                        Vector2 creditLoc = new Vector2(150, 720 - creditsOffset);
						float verticalOffset = 100;
						foreach (string name in names)
						{
							// Entries containing \n span several lines within their 100-pixel
							// step; the step does not grow with the number of lines.
							spriteBatch.DrawString(creditFont, name, creditLoc, Color.White);
							creditLoc.Y += verticalOffset;
						}
						
                        break;

                    case GameState.Options:
                        spriteBatch.Draw(optionsBack, new Vector2(0, 0), Color.White);
                        options.Draw(spriteBatch);
                        // Each toggle shows the on or off image 450 pixels right of the menu
                        // start, one row per setting: sound on the first row, sound effects on the
                        // second and golems on the third, spaced by menuItemSeparation.
                        if (sound)
                            spriteBatch.Draw(optionsOn, new Vector2(menuStartPosition.X + 450f, menuStartPosition.Y), Color.White);
                        else
                            spriteBatch.Draw(optionsOff, new Vector2(menuStartPosition.X + 450f, menuStartPosition.Y), Color.White);
                        if (soundEffects)
                            spriteBatch.Draw(optionsOn, new Vector2(menuStartPosition.X + 450f, menuStartPosition.Y + menuItemSeparation), Color.White);
                        else
                            spriteBatch.Draw(optionsOff, new Vector2(menuStartPosition.X + 450f, menuStartPosition.Y + menuItemSeparation), Color.White);
                        if (golems)
                            spriteBatch.Draw(optionsOn, new Vector2(menuStartPosition.X + 450f, menuStartPosition.Y + 2 * menuItemSeparation), Color.White);
                        else
                            spriteBatch.Draw(optionsOff, new Vector2(menuStartPosition.X + 450f, menuStartPosition.Y + 2 * menuItemSeparation), Color.White);
                        break;

                    case GameState.MainMenu:
                        // The empty batch is flushed before worldScreen is set, and the background
                        // is flushed again under it. The menu and status drawn after the second
                        // Begin also render under worldScreen, since no other viewport is set
                        // before the final End.
                        spriteBatch.End();
                        spriteBatch.Begin();
                        GraphicsDevice.Viewport = worldScreen;
                        spriteBatch.Draw(mainMenuBack, new Vector2(0, 0), Color.White);
                        spriteBatch.End();
                        spriteBatch.Begin();
                        mainMenu.Draw(spriteBatch);
                        // once keeps the two controller messages from printing on top of each
                        // other at (750, 520). When slot one shows its message, slot two's is
                        // suppressed.
                        bool once = false;
                        if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
	                    {
                            spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
	                    }
                        else
                        {
                            // Slot one shows this message whether it has no index at all or its
                            // pad is disconnected.
                            spriteBatch.DrawString(mainFont, "Turn controller back on", new Vector2(750, 520), Color.White);
                            once = true;
                        }
                        if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                        }
                        else if (!once)
                        {
                            // If slot one is fine and slot two is not, slot two gets the reconnect
                            // message when it already has an index. When it has none, it gets a
                            // join prompt with the A button icon placed in the gap of the text.
                            if (Player2ControllerIndex != null)
                                spriteBatch.DrawString(mainFont, "Turn controller back on", new Vector2(750, 520), Color.White);
                            else
                            {
                                spriteBatch.DrawString(mainFont, "Press           to join", new Vector2(750, 520), Color.White);
                                spriteBatch.Draw(Abutton, new Vector2(810, 520), Color.White);
                            }
                        }
                        break;

                    case GameState.GameTypeSelect:
                        // Game type selection shares the main menu background and the usual
                        // controller icons.
                        spriteBatch.Draw(mainMenuBack, new Vector2(0, 0), Color.White);
                        typeSelect.Draw(spriteBatch);
                        if (Player1ControllerIndex != null && GamePad.GetState((PlayerIndex)Player1ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(552, 510), Color.White);
                        }
                        if (Player2ControllerIndex != null && GamePad.GetState((PlayerIndex)Player2ControllerIndex).IsConnected)
                        {
                            spriteBatch.Draw(miniController, new Vector2(658, 510), Color.White);
                        }
                        break;

                    default:

                        // Any state without a case of its own draws nothing here.
                        break;
                }

                // This closes the last open batch and sends everything queued since the most
                // recent Begin to the device, under whichever viewport is current.
                spriteBatch.End();

                // base.Draw lets the framework draw any registered drawable game components after
                // this frame's sprites.
                base.Draw(gameTime);
            
        }
    }
}
