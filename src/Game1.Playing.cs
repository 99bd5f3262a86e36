/*
 * Runs one frame of a match and the controller handling around it, plus two map-choosing screens
 * of the editor. PlayingUpdate advances the clock and updates units, quarries, capitals and
 * projectiles. It spawns golems for captured quarries, sets or clears the four seasonal aura flags
 * around each player's possessed unit, resolves projectile hits, and then updates both players and
 * reads their input. UpdateInput picks the field, build-menu, map-view, possession or stance-menu
 * handling by the player's state; each detects presses by comparing the new pad state with the
 * player's stored oldState, which is refreshed only at the end of UpdateInput. SelectCustomMap and
 * SelectMap instead read the shared player1/player2 new and old states and move the editor between
 * its stages.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using EasyStorage;

namespace Four_Corners
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The order of steps matters: entities are updated before projectiles are moved and
        /// tested, and player input runs last, so a shot fired during this call is first moved and
        /// hit-tested on the next call.
        /// </summary>
        protected void PlayingUpdate(GameTime gameTime)
        {
            // Seconds carry their fraction past a minute instead of resetting: at 59.98 plus a 33
            // ms frame the sum is 60.013, which becomes one more minute and 0.013 seconds.
            seconds += gameTime.ElapsedGameTime.Milliseconds / 1000f;
            if (seconds >= (60))
            {
                minutes += 1;
                seconds -= (60);
            }
            // selectArrowTimer climbs until it passes SELECT_ARROW_SPEED and then snaps back to
            // exactly 0, dropping any overshoot.
            selectArrowTimer += gameTime.ElapsedGameTime.Milliseconds / 1000f;
            if (selectArrowTimer > SELECT_ARROW_SPEED)
            {
                selectArrowTimer = 0f; ;
            }

            // Dead units and captured quarries are only collected while walking Entities; the
            // removals and spawns happen after the loop, so Entities is not changed while foreach
            // is enumerating it.
            List<Quary> capturedQuaries = new List<Quary>();
            List<Unit> deadUnits = new List<Unit>();
            foreach (Entity temp in Entities)
            {
                if (temp.kind == Entity.Kind.Unit)
                {
                    Unit unit_temp = (Unit)temp;
                    unit_temp.Update(gameTime, Entities, projectiles);
                    // A unit is checked for Dead right after its own update, so one that dies now
                    // is removed later in this same call.
                    if (unit_temp.state == Unit.State.Dead)
                        deadUnits.Add(unit_temp);
                }
                else if (temp.kind == Entity.Kind.Location)
                {
                    Location location_temp = (Location)temp;
                    // Only quarries and capitals are updated here; any other location type is
                    // skipped by this loop.
                    if (location_temp.type == Location.Type.Quary)
                    {
                        Quary quary_temp = (Quary)location_temp;
                        quary_temp.Update(gameTime);
                        // captured acts as a one-shot signal: it is cleared below once a golem is
                        // spawned, so each capture yields one golem.
                        if (quary_temp.captured)
                            capturedQuaries.Add(quary_temp);
                    }
                    else if (location_temp.type == Location.Type.Capital)
                    {
                        location_temp.Update(gameTime);
                    }
                }
            }

            foreach (Unit unit in deadUnits)
            {
                Entities.Remove(unit);
            }
            // orbTimer loops over roughly one second, resetting to 0 once it passes 1.
            orbTimer += gameTime.ElapsedGameTime.Milliseconds / 1000f;
            if (orbTimer > 1)
                orbTimer = 0;

            foreach (Quary quarry in capturedQuaries)
            {
                // The golem appears 15 px right of and 9 px below the quarry's position and
                // belongs to the quarry's master, whose golem count is raised to match.
                Entities.Add(new GolemOne(this, quarry.master, new Vector2(quarry.MyPos().X + 15, quarry.MyPos().Y + 9)));
                quarry.master.numberOfGolems++;
                quarry.captured = false;
            }

            #region update auras

            // While player 1 possesses a unit, every living unit within 200 px of it gets player
            // 1's seasonal aura flag set, and every one farther away has it cleared. Winter and
            // Summer touch only units not owned by player 1, while Autumn and Spring touch only
            // player 1's own units. A living possessed unit owned by player 1 is at distance 0, so
            // it falls under its owner's Autumn or Spring aura.
            if (player1.state == Player.State.Possessing)
            {
                foreach (Entity u in Entities)
                {
                    if (u.kind == Entity.Kind.Unit)
                    {
                        Unit un = (Unit)u;
                        // Dying and dead units are skipped, so their flags keep whatever value
                        // they last had until a clearing pass below resets them.
                        if (un.state != Unit.State.Dead && un.state != Unit.State.Dying)
                         {

                        // Positions are cut to int before subtracting, so the range test works in
                        // whole pixels.
                        int dx = (int)player1.MyPossessedUnit().MyPosition().X - (int)un.MyPosition().X;
                        int dy = (int)player1.MyPossessedUnit().MyPosition().Y - (int)un.MyPosition().Y;

                        int distSquared = (dx * dx) + (dy * dy);
                        // Comparing squared distances avoids a square root: dx 120 and dy 160 give
                        // 14400 + 25600 = 40000, exactly 200 squared, which still counts as in
                        // range.
                        if (distSquared <= 200 * 200)
                        {
                            //you're in range of an aura
                            if (player1.race == Player.Race.Winter && un.MyOwner() != player1)
                                un.AffectedByWinterAura = true;
                            else if (player1.race == Player.Race.Autumn && un.MyOwner() == player1)
                                un.AffectedByAutumnAura = true;
                            else if (player1.race == Player.Race.Spring && un.MyOwner() == player1)
                                un.AffectedBySpringAura = true;
                            else if (player1.race == Player.Race.Summer && un.MyOwner() != player1)
                                un.AffectedBySummerAura = true;
                        }
                        else
                        {
                            // Out of range clears only the flag the in-range branch would have
                            // set, for the same race and the same side of ownership.
                            if (player1.race == Player.Race.Winter && un.MyOwner() != player1)
                                un.AffectedByWinterAura = false;
                            else if (player1.race == Player.Race.Autumn && un.MyOwner() == player1)
                                un.AffectedByAutumnAura = false;
                            else if (player1.race == Player.Race.Spring && un.MyOwner() == player1)
                                un.AffectedBySpringAura = false;
                            else if (player1.race == Player.Race.Summer && un.MyOwner() != player1)
                                un.AffectedBySummerAura = false;
                        }
                         }

                    }
                }
            }
            // This runs after the range pass, so when player 1 is unpossessing, this clearing wins
            // and every unit, dead or alive, loses player 1's aura flag. Each player only ever
            // writes the flag of its own race, so a unit can carry one flag from each player at
            // once.
            if (player1.unpossessing || player1.MyPossessedUnit() == null)
            {
                foreach (Entity u in Entities)
                {
                    if (u.kind == Entity.Kind.Unit)
                    {
                        Unit un = (Unit)u;
                        if (player1.race == Player.Race.Winter && un.MyOwner() != player1)
                            un.AffectedByWinterAura = false;
                        else if (player1.race == Player.Race.Autumn && un.MyOwner() == player1)
                            un.AffectedByAutumnAura = false;
                        else if (player1.race == Player.Race.Spring && un.MyOwner() == player1)
                            un.AffectedBySpringAura = false;
                        else if (player1.race == Player.Race.Summer && un.MyOwner() != player1)
                            un.AffectedBySummerAura = false;

                    }
                }
            }


            // Same aura handling as for player 1, keyed to player 2's race and ownership.
            if (player2.state == Player.State.Possessing)
            {
                foreach (Entity u in Entities)
                {
                    if (u.kind == Entity.Kind.Unit)
                    {
                        Unit un = (Unit)u;
                        if (un.state != Unit.State.Dead && un.state != Unit.State.Dying)
                         {

                        int dx = (int)player2.MyPossessedUnit().MyPosition().X - (int)un.MyPosition().X;
                        int dy = (int)player2.MyPossessedUnit().MyPosition().Y - (int)un.MyPosition().Y;

                        int distSquared = (dx * dx) + (dy * dy);
                        if (distSquared <= 200 * 200)
                        {
                            //you're in range of an aura
                            if (player2.race == Player.Race.Winter && un.MyOwner() != player2)
                                un.AffectedByWinterAura = true;
                            else if (player2.race == Player.Race.Autumn && un.MyOwner() == player2)
                                un.AffectedByAutumnAura = true;
                            else if (player2.race == Player.Race.Spring && un.MyOwner() == player2)
                                un.AffectedBySpringAura = true;
                            else if (player2.race == Player.Race.Summer && un.MyOwner() != player2)
                                un.AffectedBySummerAura = true;
                        }
                        else
                        {
                            if (player2.race == Player.Race.Winter && un.MyOwner() != player2)
                                un.AffectedByWinterAura = false;
                            else if (player2.race == Player.Race.Autumn && un.MyOwner() == player2)
                                un.AffectedByAutumnAura = false;
                            else if (player2.race == Player.Race.Spring && un.MyOwner() == player2)
                                un.AffectedBySpringAura = false;
                            else if (player2.race == Player.Race.Summer && un.MyOwner() != player2)
                                un.AffectedBySummerAura = false;
                        }
                         }

                    }
                }
            }
            // Same clearing as for player 1, run after player 2's range pass so it overrides it.
            if (player2.unpossessing || player2.MyPossessedUnit() == null)
            {
                foreach (Entity u in Entities)
                {
                    if (u.kind == Entity.Kind.Unit)
                    {
                        Unit un = (Unit)u;
                        if (player2.race == Player.Race.Winter && un.MyOwner() != player2)
                            un.AffectedByWinterAura = false;
                        else if (player2.race == Player.Race.Autumn && un.MyOwner() == player2)
                            un.AffectedByAutumnAura = false;
                        else if (player2.race == Player.Race.Spring && un.MyOwner() == player2)
                            un.AffectedBySpringAura = false;
                        else if (player2.race == Player.Race.Summer && un.MyOwner() != player2)
                            un.AffectedBySummerAura = false;

                    }
                }
            }
            #endregion

            // Projectiles are moved first and those marked dead are removed in a second loop,
            // again so the projectile list is not changed while it is being enumerated.
            List<Projectile> deadOnes = new List<Projectile>();
            foreach (Projectile pp in projectiles)
            {
                pp.Update();
                if (pp.dead)
                    deadOnes.Add(pp);
            }
            foreach (Projectile pp in deadOnes)
                projectiles.Remove(pp);


            // Each projectile is tested against every entity and stops at its first hit because of
            // the break, so one projectile damages at most one target per call. Projectiles that
            // Die here stay in the list until the next call's cleanup.
            foreach (Projectile projectile in projectiles)
            {
                foreach (Entity target in Entities)
                {
                    if (target.kind == Entity.Kind.Location)
                    {
                        Location loc_temp = (Location)target;
                        // Only capitals stop projectiles; other location types let them pass.
                        if (loc_temp.Me().Intersects(projectile.Me()))
                        {
                            if (loc_temp.type == Location.Type.Capital)
                            {
                                // projectile.ID() is compared with the capital owner's ID, so a
                                // capital absorbs shots from its own side without taking damage;
                                // the projectile dies either way.
                                if (loc_temp.MyOwner().ID() != projectile.ID())
                                    loc_temp.TakeDamage(projectile.MyDamage());
                                projectile.Die();
                                break;
                            }
                        }
                    }
                    else if (target.kind == Entity.Kind.Unit)
                    {
                        Unit target_temp = (Unit)target;
                        // A unit is hit only if it overlaps, is not the unit that fired, is
                        // neither dying nor dead, and belongs to a different owner; friendly units
                        // let the projectile pass through.
                        if (target_temp.Me().Intersects(projectile.Me()) && target_temp != projectile.sourceUnit && target_temp.state != Unit.State.Dying && target_temp.state != Unit.State.Dead
                            && target_temp.MyOwner().ID() != projectile.ID())
                        {
                            if (target_temp.MyOwner().ID() != projectile.ID())
                                target_temp.TakeDamage(projectile.MyDamage());
                            projectile.Die();
                            break;
                        }
                    }
                }
            }

            // Player 1 is always updated and always reads its pad; player 2 is updated every frame
            // but reads controller input only in a two-player game.
            player1.Update(gameTime, Entities, difficulty, gameTime);
            UpdateInput(player1, gameTime);
            
            player2.Update(gameTime, Entities, difficulty, gameTime);
            if(gameType == GameType.TwoPlayer)
                UpdateInput(player2, gameTime);

            Slide();
        }

        /// <summary>
        /// Buttons act on edges: a press counts only when the button is down now and was up in
        /// oldState. Every branch falls through to the final oldState write, which keeps a held
        /// button from firing again on later frames.
        /// </summary>
        protected void UpdateInput(Player p, GameTime gameTime)
        {
            // This requires the player to have a controller index, since .Value on an empty
            // nullable throws.
            GamePadState newState = GamePad.GetState(p.GetControllerIndex().Value);

            if (p.state == Player.State.Alive) //on field
            {
                // Only one of the three D-pad orders runs per frame: down wins over left, and left
                // over right.
                if (newState.IsButtonDown(Buttons.DPadDown) && p.oldState.IsButtonUp(Buttons.DPadDown))// d-pad down
                    GlobalAssault(p);
                else if (newState.IsButtonDown(Buttons.DPadLeft) && p.oldState.IsButtonUp(Buttons.DPadLeft))  // d-pad left
                    GlobalGuard(p);
                else if (newState.IsButtonDown(Buttons.DPadRight) && p.oldState.IsButtonUp(Buttons.DPadRight))    // d-pad right
                    GlobalSuicide(p);

                if (newState.IsButtonDown(Buttons.LeftShoulder) && p.oldState.IsButtonUp(Buttons.LeftShoulder))
                    p.ToggleDisplayBotTips();
                if (newState.IsButtonDown(Buttons.RightShoulder) && p.oldState.IsButtonUp(Buttons.RightShoulder))
                    p.ToggleDisplayTopTips();

                // Hover tests compare the spirit's center with each target's rectangle shifted by
                // the player's offset. Only the player's own units offer possession, and only the
                // player's own spires open the unit menu; the break ends the scan after the first
                // one acted on.
                foreach (Entity temp in Entities)
                {
                    if (temp.kind == Entity.Kind.Unit)
                    {
                        Unit temp_unit = (Unit)temp;
                        if (p.MySpirit().MyCenter().Intersects(temp_unit.MeRelative(p.MyOffset())) && temp_unit.MyOwner().ID() == p.ID())
                        {
                            p.ChangeTipY("Possess Unit");
                            if (newState.IsButtonDown(Buttons.Y) && p.oldState.IsButtonUp(Buttons.Y))
                            {
                                temp_unit.newGuard = true;
                                p.PossessUnit(temp_unit);
                                break;
                            }
                        }
                    }
                    else if (temp.kind == Entity.Kind.Location)
                    {
                        Location temp_location = (Location)temp;
                        // Spires with no owner are skipped before MyOwner().ID() is read.
                        if (temp_location.type == Location.Type.Spire && p.MySpirit().MyCenter().Intersects(temp_location.MeRelative(p.MyOffset())) && temp_location.MyOwner() != null)
                        {
                            if (temp_location.MyOwner().ID() == p.ID())
                            {
                                p.ChangeTipA("Unit Menu");
                                if (newState.IsButtonDown(Buttons.A) && p.oldState.IsButtonUp(Buttons.A))
                                {
                                    p.state = Player.State.Menu;
                                    p.NewBuildLoc(temp_location.Me());
                                    break;
                                }
                            }
                        }
                    }
                }
                // The capital is checked after the loop; A there opens the build menu with the
                // capital's rectangle as build location.
                if (p.MyCapital().MeRelative(p.MyOffset()).Intersects(p.MySpirit().MyCenter()) && newState.IsButtonDown(Buttons.A) && p.oldState.IsButtonUp(Buttons.A)) //at castle
                {
                    p.state = Player.State.Menu;
                    p.NewBuildLoc(p.MyCapital().Me());
                }
                else if (newState.IsButtonDown(Buttons.A) && p.oldState.IsButtonUp(Buttons.A) && p.state == Player.State.Alive)
                {
                    // Reached on an A press away from the capital while still Alive; the state
                    // test keeps a spire press earlier in this frame, which already switched to
                    // Menu, from turning into ViewMap.
                    p.state = Player.State.ViewMap;
                }
            }
            else if (p.state == Player.State.Menu) //in unit menu
                UpdateMenuInput(newState, p);
            else if (p.state == Player.State.ViewMap)
            {
                // ViewMap is entered on the A press, so the map stays up while A is held, and
                // releasing A returns to the field.
                if (newState.IsButtonUp(Buttons.A) && p.oldState.IsButtonDown(Buttons.A))
                    p.state = Player.State.Alive;
            }
            else if (p.state == Player.State.Possessing)
            {
                // Possession input is ignored until possessTimer reaches 1 and while unpossessing.
                // An A press opens the stance menu for non-essence units, and in that frame
                // movement and the other possession controls are not read.
                if (p.possessTimer >= 1 && !p.unpossessing)
                {
                    if (newState.IsButtonDown(Buttons.A) && p.oldState.IsButtonUp(Buttons.A) && !(p.MyPossessedUnit().isEssence))
                        p.state = Player.State.UnitMenu;
                    else UpdatePossessingInput(newState, p, gameTime);
                }
            }
            else if (p.state == Player.State.UnitMenu)
                UpdatePossessingMenu(newState, p, gameTime);
            // This must stay the last step, because the handlers above read oldState as the
            // previous frame's pad.
            p.oldState = newState;
        }

        /// <summary>
        /// Build-menu input. While a unit is being built, only B is honoured, to leave the menu. B
        /// here is tested as held, not as a fresh press.
        /// </summary>
        public void UpdateMenuInput(GamePadState NewState, Player p)
        {
            if (!p.IsBuildingUnit())
            {
                if (NewState.IsButtonDown(Buttons.B)) //b button
                {
                    p.option = Player.Option.Top; //so you are in the top option next time you open the menu
                    p.state = Player.State.Alive;
                }
                else if (NewState.IsButtonDown(Buttons.A) && p.oldState.IsButtonUp(Buttons.A)) //a button
                {
                    // The unit and its stance are paid together: a unit cost of 100 plus a stance
                    // cost of 25 against 125 currency is allowed and leaves 0, while 124 currency
                    // gives the error click and changes nothing.
                    if (p.unitCost[p.unitOptionsIndex] + p.stanceCost[p.selectedStanceIndex] <= p.MyCurrency()) 
                    //if you can afford the unit and its stance
                    {
                        p.ChangeCurrency(-(p.unitCost[p.unitOptionsIndex] + p.stanceCost[p.selectedStanceIndex]));
                        p.BuildUnit(p.unitOptions[p.unitOptionsIndex], p.selectedStance[p.selectedStanceIndex]);
                        p.option = Player.Option.Top; //so you are in top option next time you open the menu
                        p.state = Player.State.Alive;

                    }
                    else PlayErrorClick();
                }
                else
                {
                    // Stick Y is positive upward, so -0.7 or lower means down. The row switch is
                    // level-triggered, but it only moves between Top and Bottom, so holding the
                    // stick has no further effect.
                    if (NewState.ThumbSticks.Left.Y <= -.7) //if you're pulling the stick downwards and you're not
                    //already in the bottom menu.
                    {
                        if (p.option == Player.Option.Top) p.option = Player.Option.Bottom;
                    }
                    else if (NewState.ThumbSticks.Left.Y >= .7) //if you're pulling the stick up and you're not
                    //already in the top menu
                    {
                        if (p.option == Player.Option.Bottom) p.option = Player.Option.Top;
                    }
                    // Left and right fire only when the stick crosses the 0.7 threshold since the
                    // last frame, so one push steps one option however long it is held.
                    if (NewState.ThumbSticks.Left.X <= -.7 && p.oldState.ThumbSticks.Left.X > -.7) //if you pull left
                    {
                        if (p.option == Player.Option.Top)
                            p.DecreaseUnitOption();
                        else
                        {
                            // Essence units use a second stance set, so the bottom row steps
                            // through that set instead.
                            if (p.unitOptions[p.unitOptionsIndex] == Player.SelectedPrototype.Essence)
                                p.DecreaseSelectedStanceSetTwo();
                            else p.DecreaseSelectedStance();
                        }
                    }
                    else if (NewState.ThumbSticks.Left.X >= .7 && p.oldState.ThumbSticks.Left.X < .7) //if you pull right
                    {
                        if (p.option == Player.Option.Top)
                            p.IncreaseUnitOption();
                        else
                        {
                            if (p.unitOptions[p.unitOptionsIndex] == Player.SelectedPrototype.Essence)
                                p.IncreaseSelectedStanceSetTwo();
                            else p.IncreaseSelectedStance();
                        }
                    }
                }
            }
            else
            {
                if (NewState.IsButtonDown(Buttons.B)) p.state = Player.State.Alive;
            }
        }

        /// <summary>
        /// Moves the possessed unit, scrolls the player's view when the unit nears the screen
        /// edges, and handles attack and release.
        /// </summary>
        public void UpdatePossessingInput(GamePadState NewState, Player p, GameTime gameTime)
        {
            Vector2 moveDir = Vector2.Zero;
            // The stick is read again here rather than taken from NewState; Y is negated because
            // stick up is positive while screen Y grows downward.
            moveDir.X = GamePad.GetState(p.GetControllerIndex().Value).ThumbSticks.Left.X;
            moveDir.Y = -GamePad.GetState(p.GetControllerIndex().Value).ThumbSticks.Left.Y;
            // Dead zone of 0.5 on either axis: below it the unit is set Still, at or above it the
            // raw stick vector is passed to Move.
            if (moveDir.X >= .5 || moveDir.X <= -.5 || moveDir.Y >= .5 || moveDir.Y <= -.5)
            {
                p.MyPossessedUnit().Move(moveDir, gameTime);
            }
            else p.MyPossessedUnit().movementType = Unit.MovementType.Still;
            // The view scrolls only when the unit is in an edge band in offset-relative
            // coordinates (x at least 410 minus its width or at most 103, y at least 519 minus its
            // height or at most 133), is moving toward that edge, and that map limit is not
            // reached. The offset moves against the stick by stick times possessed speed; for
            // example, stick X 0.8 with a speed of 3 shifts it by -2.4.
            if (p.MyPossessedUnit().MeRelative(p.MyOffset()).X >= 410 - p.MyPossessedUnit().Me().Width && moveDir.X > 0 && !p.IsMaxEast()) //move camera
            {
                p.OffsetPlayer(new Vector2(-moveDir.X * p.MyPossessedUnit().MyPossessedSpeed(), 0));
            }
            else if (p.MyPossessedUnit().MeRelative(p.MyOffset()).X <= 103 && moveDir.X < 0 && !p.IsMaxWest()) //move camera
            {
                p.OffsetPlayer(new Vector2(-moveDir.X * p.MyPossessedUnit().MyPossessedSpeed(), 0));
            }
            if (p.MyPossessedUnit().MeRelative(p.MyOffset()).Y >= 519 - p.MyPossessedUnit().Me().Height && moveDir.Y > 0 && !p.IsMaxSouth()) //move camera
            {
                p.OffsetPlayer(new Vector2(0, -moveDir.Y * p.MyPossessedUnit().MyPossessedSpeed()));
            }
            else if (p.MyPossessedUnit().MeRelative(p.MyOffset()).Y <= 133 && moveDir.Y < 0 && !p.IsMaxNorth()) //move camera
            {
                p.OffsetPlayer(new Vector2(0, -moveDir.Y * p.MyPossessedUnit().MyPossessedSpeed()));
            }
            // Attacks need a fresh B press, a non-essence unit and a finished cooldown. The new
            // projectile goes into the shared list and is first moved and hit-tested on the next
            // PlayingUpdate.
            if (NewState.IsButtonDown(Buttons.B) && p.oldState.IsButtonUp(Buttons.B) && !p.MyPossessedUnit().isEssence) //attack
            {
                if (p.MyPossessedUnit().PossessedAttackCooledDown())
                    p.MyPossessedUnit().ShootPossessedProjectile(projectiles);
            }
            if (NewState.IsButtonDown(Buttons.Y) && p.oldState.IsButtonUp(Buttons.Y)) //unpossess
            {
                // newGuard is set before release, and MyPossessedUnit is still read after
                // UnPossessUnit to clear an essence unit's nearestSpire.
                p.MyPossessedUnit().newGuard = true;
                p.UnPossessUnit();
                if (p.MyPossessedUnit().isEssence)
                    p.MyPossessedUnit().nearestSpire = null;
            }
        }

        /// <summary>
        /// Stance menu for the possessed unit; it changes only the stance, stepping through the
        /// regular stance set.
        /// </summary>
        public void UpdatePossessingMenu(GamePadState NewState, Player p, GameTime gt) 
        {
            //Only Stances for this menu

            if (NewState.IsButtonDown(Buttons.B) && p.oldState.IsButtonUp(Buttons.B)) //b button
            {
                p.option = Player.Option.Top; //Tells it that you were last in this option, so the next time u open the menu, you'll be in the top option
                p.state = Player.State.Possessing;

            }
            else if (NewState.IsButtonDown(Buttons.A) && p.oldState.IsButtonUp(Buttons.A)) //a button
            {
                // Buying needs enough currency and a stance different from the current one, so
                // choosing the stance already in use gives the error click and costs nothing.
                if (p.stanceCost[p.selectedStanceIndex] <= p.MyCurrency() && p.MyPossessedUnit().stance != p.selectedStance[p.selectedStanceIndex]) //if you can afford the stance
                {
                    p.ChangeCurrency(-(p.stanceCost[p.selectedStanceIndex]));
                    p.MyPossessedUnit().stance = p.selectedStance[p.selectedStanceIndex];
                    p.state = Player.State.Possessing;
                    
                }
                else PlayErrorClick();
            }
            else
            {
                // As in the build menu, left and right step once per threshold crossing.
                if (NewState.ThumbSticks.Left.X <= -.7 && p.oldState.ThumbSticks.Left.X > -.7) //pull left
                    p.DecreaseSelectedStance();
                else if (NewState.ThumbSticks.Left.X >= .7 && p.oldState.ThumbSticks.Left.X < .7) //pull right
                    p.IncreaseSelectedStance();
            }
        }

        /// <summary>
        /// customMapSelect shows a window of at most five entries from customMaps, and
        /// customMapTopIndex is the index in customMaps of the first visible entry.
        /// </summary>
        private void SelectCustomMap()
        {
            // Moving through saved maps occurs with the up/down direction on the directional pad or the left stick
            // of either controller.
            // Deleting a saved game is requested with the X button, confirmed with A and cancelled with B.
            // A loads the selected map, B goes back to the previous menu.
            // In a two player game either controller's A, B and X buttons may be used.

            if (checkDeleteSave)
            {
                if ((player1NewState.IsButtonDown(Buttons.A) && player1OldState.IsButtonUp(Buttons.A)) ||
                    ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.A) && player2OldState.IsButtonUp(Buttons.A)))
                {
                    // After a delete, the visible window is rebuilt from the top with at most 5
                    // entries. If no maps remain, the stage goes back to Decision, as it stays
                    // there when Load Custom Map finds no files.
                    saveDevice.Delete(customMapSelect.getSelectedName());
                    // The map is removed from storage and from the in-memory list under the same
                    // selected name before the menu is rebuilt.
                    customMaps.Remove(customMapSelect.getSelectedName());
                    customMapSelect = new Menu(this);
                    customMapTopIndex = 0;
                    int tempCount = 0;
                    foreach (string s in customMaps)
                    {
                        if (customMapSelect.Count < 5)
                        {
                            customMapSelect.addMenuItem(s, new Vector2(menuStartPosition.X, menuStartPosition.Y + (tempCount * menuItemSeparation)));
                            tempCount++;
                        }
                        else break;

                    }
                    if (customMaps.Count > 0)
                    {
                        editorStage = EditorStage.LoadMap;
                    }
                    else
                    {
                        customMapSelect.addMenuItem("No Files Found", menuStartPosition);
                        editorStage = EditorStage.Decision;
                    }
                    checkDeleteSave = false;
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && player1OldState.IsButtonUp(Buttons.B)) ||
                    ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.B) && player2OldState.IsButtonUp(Buttons.B)))
                {
                    // B cancels the delete and leaves the list and selection as they were.
                    checkDeleteSave = false;
                }
            }
            else
            { // Arrow keys and A (These base controls are the same)
                // Navigation accepts either controller even in a one-player game, while A, B and X
                // from the second controller count only in a two-player game.
                if ((player1NewState.IsButtonDown(Buttons.DPadDown) && player1OldState.IsButtonUp(Buttons.DPadDown)) || 
                    (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && player1OldState.IsButtonUp(Buttons.LeftThumbstickDown)) ||
                    (player2NewState.IsButtonDown(Buttons.DPadDown) && player2OldState.IsButtonUp(Buttons.DPadDown)) || 
                    (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && player2OldState.IsButtonUp(Buttons.LeftThumbstickDown)))
                {   // Down Arrow
                    // Scrolling down at the last visible row: with 8 maps, top 0 and row 4
                    // selected, the first item is dropped, customMaps[5] is added at row 4's
                    // position and top becomes 1. The test top + 5 != Count stops scrolling at top
                    // 3, when the last map is showing.
                    if (customMapSelect.SelectedIndex == 4 && customMaps.Count > 5 && customMapTopIndex + 5 != customMaps.Count)
                    {
                        customMapSelect.removeMenuItem(customMapSelect[0]);
                        customMapSelect.addMenuItem(customMaps[customMapTopIndex + 5], new Vector2(menuStartPosition.X, menuStartPosition.Y + (menuItemSeparation * 4)));
                        customMapSelect.selectNextNoWrap();
                        customMapTopIndex++;
                    }
                    else
                    {
                        customMapSelect.selectNextNoWrap();
                    }
                    PlayMenuClick();
                }
                else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && player1OldState.IsButtonUp(Buttons.DPadUp)) ||
                    (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && player1OldState.IsButtonUp(Buttons.LeftThumbstickUp)) ||
                    (player2NewState.IsButtonDown(Buttons.DPadUp) && player2OldState.IsButtonUp(Buttons.DPadUp)) ||
                    (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && player2OldState.IsButtonUp(Buttons.LeftThumbstickUp)))
                {   // Up Arrow
                    // Scrolling up at the first row drops the last visible item, inserts
                    // customMaps[top - 1] at the start position and lowers top by one;
                    // selectPrevNoWrap is called only when no scrolling happens.
                    if (customMapSelect.SelectedIndex == 0 && customMapTopIndex != 0)
                    {
                        customMapSelect.removeMenuItem(customMapSelect[4]);
                        customMapSelect.DeleteFrontPos();
                        customMapSelect.addMenuItemToFront(customMaps[customMapTopIndex - 1], menuStartPosition);
                        customMapTopIndex--;

                    }
                    else
                    {
                        customMapSelect.selectPrevNoWrap();
                    }
                    PlayMenuClick();
                }
                // This is a separate if from the navigation above, so a move and a load can both
                // happen in one frame, and the load uses the selection after the move.
                if ((player1NewState.IsButtonDown(Buttons.A) && player1OldState.IsButtonUp(Buttons.A)) || 
                    ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.A) && player2OldState.IsButtonUp(Buttons.A)))
                {
                    LoadCustomMap(customMapSelect.getSelectedName());
                }
                else if ((player1NewState.IsButtonDown(Buttons.B) && player1OldState.IsButtonUp(Buttons.B)) || 
                    ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.B) && player2OldState.IsButtonUp(Buttons.B)))
                {
                    editorStage = EditorStage.Decision;
                }
                else if ((player1NewState.IsButtonDown(Buttons.X) && player1OldState.IsButtonUp(Buttons.X)) || 
                    ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.X) && player2OldState.IsButtonUp(Buttons.X)))
                {
                    // X only raises the confirm flag; the delete itself waits for an A press
                    // handled by the branch above on a later frame.
                    checkDeleteSave = true;
                }
            }
        }

        /// <summary>
        /// Chooses one of five background levels for a new editor map.
        /// </summary>
        private void SelectMap()
        {
            if ((player1NewState.IsButtonDown(Buttons.DPadDown) && player1OldState.IsButtonUp(Buttons.DPadDown)) ||
                (player1NewState.IsButtonDown(Buttons.LeftThumbstickDown) && player1OldState.IsButtonUp(Buttons.LeftThumbstickDown)) ||
                (player2NewState.IsButtonDown(Buttons.DPadDown) && player2OldState.IsButtonUp(Buttons.DPadDown)) ||
                (player2NewState.IsButtonDown(Buttons.LeftThumbstickDown) && player2OldState.IsButtonUp(Buttons.LeftThumbstickDown)))
            {   // Down Arrow
                customMapBGSelect.selectNext();
                PlayMenuClick();
            }
            else if ((player1NewState.IsButtonDown(Buttons.DPadUp) && player1OldState.IsButtonUp(Buttons.DPadUp)) ||
                (player1NewState.IsButtonDown(Buttons.LeftThumbstickUp) && player1OldState.IsButtonUp(Buttons.LeftThumbstickUp)) ||
                (player2NewState.IsButtonDown(Buttons.DPadUp) && player2OldState.IsButtonUp(Buttons.DPadUp)) ||
                (player2NewState.IsButtonDown(Buttons.LeftThumbstickUp) && player2OldState.IsButtonUp(Buttons.LeftThumbstickUp)))
            {
                customMapBGSelect.selectPrev();
                PlayMenuClick();
            }
            if ((player1NewState.IsButtonDown(Buttons.A) && player1OldState.IsButtonUp(Buttons.A)) ||
                ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.A) && player2OldState.IsButtonUp(Buttons.A)))
            {
                // The selected name is mapped to 1 through 5; a name matching none of these leaves
                // mapChoice at its previous value, which is then applied.
                if (customMapBGSelect.getSelectedName() == "Level 1")
                {
                    mapChoice = 1;
                }
                else if (customMapBGSelect.getSelectedName() == "Level 2")
                {
                    mapChoice = 2;
                }
                else if (customMapBGSelect.getSelectedName() == "Level 3")
                {
                    mapChoice = 3;
                }
                else if (customMapBGSelect.getSelectedName() == "Level 4")
                {
                    mapChoice = 4;
                }
                else if (customMapBGSelect.getSelectedName() == "Level 5")
                {
                    mapChoice = 5;
                }
                // The chosen level is stored on cMap, its texture is built, cursor is cleared and
                // the editor moves on to placing structures.
                cMap.Level = mapChoice;
                mapBG = new MapTexture(this, mapChoice);
                cursor = null;
                editorStage = EditorStage.Structures;
            }
            else if ((player1NewState.IsButtonDown(Buttons.B) && player1OldState.IsButtonUp(Buttons.B)) ||
                ((gameType == GameType.TwoPlayer) && player2NewState.IsButtonDown(Buttons.B) && player2OldState.IsButtonUp(Buttons.B)))
            {
                // B goes back to the editor's Decision stage and also sets gameState to Editor.
                editorStage = EditorStage.Decision;
                gameState = GameState.Editor;
            }
        }
    }
}
