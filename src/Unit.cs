/*
 * Simulates one game unit. Each frame, Update ticks aura effects and the attack, animation and
 * dying timers, rebuilds the facing vector and collision rectangle, and clamps the position to the
 * map. For an Alive unit it then runs the routine for its stance, which picks a target from the
 * shared entity list and either steps toward it through MoveTo or fires through ShootProjectile
 * once AttackCooledDown allows it. Possessed units skip that routine and instead use the possessed
 * stats through Move and ShootPossessedProjectile. Draw picks sprite-sheet frames from the same
 * timers, and TakeDamage starts the Alive, Dying, Dead sequence that Update finishes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;

namespace Four_Corners
{
    /// <summary>
    /// The parameterless constructor sets nothing. The sprite, owner, collisionSize, myHealthBar,
    /// the textures and the stats must all be assigned before Update or Draw runs, because both
    /// read them without null checks.
    /// </summary>
    public class Unit:Entity
    {

        ///********
        ///Enums
        ///********
        public enum AttackType
        {
            /// <summary>
            /// ShootProjectile plays the projectile sound for AOE and Range, the melee sound for
            /// Melee, and no sound for None. ShootPossessedProjectile adds its two extra 45-degree
            /// shots only for Range.
            /// </summary>
            Melee,
            Range,
            AOE,
            None
        }
        /// <summary>
        /// Update resets a non-possessed unit to Still every frame, and MoveTo or Move set it back
        /// to Moving. A unit therefore reads as Moving only in frames where something moved it.
        /// Draw and the moveTimer reset both read this value.
        /// </summary>
        public enum MovementType
        {
            Still,
            Moving
        }
        /// <summary>
        /// Update has branches for Guard, Assault, Suicide, Move and FindGolem. A unit whose stance
        /// is Orbit runs no stance routine and stays where it is.
        /// </summary>
        public enum Stance
        {
            Assault,
            Guard,
            Move,
            Orbit,
            Suicide,
            FindGolem
        }
        /// <summary>
        /// TakeDamage leads to Dying, and Update turns Dying into Dead after one second with a
        /// death sound. UpdateMove and UpdateFindGolem set Dead directly, without the Dying step or
        /// the sound.
        /// </summary>
        public enum State
        {
            Alive,
            Dead,
            Possessed,
            Dying
        }

        /// <summary>
        /// Handed to every Projectile this unit creates.
        /// </summary>
        protected Microsoft.Xna.Framework.Game game;
        /// <summary>
        /// Spring aura raises it by one per tick, capped at maxHp. TakeDamage lowers it and clamps
        /// it at 0 when it reaches zero or below.
        /// </summary>
        protected int hp;
        protected int maxHp;
        /// <summary>
        /// The base damage of normal shots. The autumn and winter bonuses are 10 percent of this
        /// value, truncated to int, and are added to it in ShootProjectile.
        /// </summary>
        protected int damage;
        /// <summary>
        /// Passed to projectiles as their range. InRangeOf adds half the target's shorter side to
        /// it. Capital checks in Assault and Suicide use range + 100.
        /// </summary>
        protected float range;
        /// <summary>
        /// Passed unchanged to every projectile, both normal and possessed shots.
        /// </summary>
        protected float projectileSpeed;
        protected Color projectileColor;
        protected string name;

        /// <summary>
        /// The distance in pixels per MoveTo, MoveAwayFrom or MoveAwayFromMe call. It is not scaled
        /// by elapsed time, so movement speed depends on the frame rate.
        /// </summary>
        protected float speed;
        /// <summary>
        /// The cooldown in seconds between normal shots. The Alive attack animation plays its four
        /// frames over the first half of this time.
        /// </summary>
        protected float attackSpeed;
        /// <summary>
        /// The search radius for enemy units. Guard measures it from the guard point and Assault
        /// measures it from the unit's own center, comparing squared distances in both cases.
        /// </summary>
        protected float agroRange;

        //**********************
        //Possessed Stat Vars
        //*********************
        protected int possessedDamage;
        /// <summary>
        /// The possessed stats are read by Move, MoveAwayFrom, MoveAwayFromMe and
        /// ShootPossessedProjectile in place of the normal ones.
        /// </summary>
        protected float possessedRange;
        protected float possessedSpeed;
        /// <summary>
        /// The cooldown in seconds between possessed shots. The value 0.5 gives one shot every half
        /// second at most.
        /// </summary>
        protected float possessedAttackSpeed = .5f;
        /// <summary>
        /// Counts up in every state, but Update caps it at possessedAttackSpeed only while the unit
        /// is Possessed. ShootPossessedProjectile resets it to 0.
        /// </summary>
        protected float possessedAttackTimer = 0;
        protected float possessedAttackAnimationTimer = 0;


        /// <summary>
        /// Draw centers the rune over the sprite, chosen by the owner's race, but only while the
        /// unit is Possessed.
        /// </summary>
        protected Texture2D winterRune;
        protected Texture2D autumnRune;
        protected Texture2D springRune;
        protected Texture2D summerRune;

        //**********************
        //VISUAL animation crap
        //*********************
        protected float orbRotateTimer = 0;
        /// <summary>
        /// The length in seconds of the three-frame orb cycle. At 0.3 each frame lasts 0.1 seconds.
        /// </summary>
        protected float ORB_ROTATE_SPEED = .3f;
        /// <summary>
        /// Counts up while the unit is Dying and stops at 1, when the state becomes Dead. Draw
        /// splits that second into six death frames of about 0.167 seconds each.
        /// </summary>
        protected float dyingTimer = 0;
        /// <summary>
        /// Reset whenever the attack cooldown is full, so a shot's animation always starts from
        /// frame 0.
        /// </summary>
        protected float attackAnimationTimer = 0;
        protected float moveTimer = 0;
        protected float stillTimer = 0;
        /// <summary>
        /// The length in seconds of the six-frame idle cycle. At 1.5 each frame lasts 0.25 seconds.
        /// </summary>
        protected float STILL_ANIMATE_SPEED = 1.5f;
        /// <summary>
        /// The length in seconds of the four-frame walk cycle. At 0.6 each frame lasts 0.15
        /// seconds.
        /// </summary>
        protected float moveAnimationSpeed = .6f;


        /// <summary>
        /// Used for team checks by ID, map bounds, race tint, orb color and kill credit, so it must
        /// never be null while the unit updates or draws.
        /// </summary>
        protected Player owner;

        /// <summary>
        /// Its width and height anchor the collision rectangle. The animation sheets are shifted by
        /// the difference in height so their bottoms line up with it.
        /// </summary>
        protected Texture2D sprite;
        protected Texture2D possessedSprite;

        /// <summary>
        /// Each sheet is one horizontal strip of equal-width frames: four for move and attack, six
        /// for still and dead.
        /// </summary>
        protected Texture2D moveSheet;
        protected Texture2D attackSheet;
        protected Texture2D deadSheet;
        protected Texture2D stillSheet;
        /// <summary>
        /// Drawn only when both are set. The bottom strip is drawn before the body and the top
        /// strip after it, so the body appears between the two halves of the orb.
        /// </summary>
        protected Texture2D orbRotateSheetBot;
        protected Texture2D orbRotateSheetTop;


        protected Texture2D projectileSprite;

        /// <summary>
        /// The top-left corner of the sprite in map coordinates. Everything else, including
        /// collisionRect, is derived from it.
        /// </summary>
        protected Vector2 position;
        /// <summary>
        /// Rebuilt from rotation at the top of Update, so a shot fired in the same frame that
        /// rotation changes travels along the direction from the previous rotation.
        /// </summary>
        protected Vector2 direction;
        /// <summary>
        /// Rebuilt in Update and in both MoveAway methods. Me() returns it, and every distance
        /// check uses its center.
        /// </summary>
        protected Rectangle collisionRect;
        protected Texture2D pixel;//Only used for drawing rectangle
        /// <summary>
        /// The collision box is centered horizontally on the sprite and aligned with the sprite's
        /// bottom edge.
        /// </summary>
        protected Vector2 collisionSize;
        protected float turnRate = .05f;
        /// <summary>
        /// The facing angle in radians, in the convention that direction is (-sin, cos). A rotation
        /// of 0 faces +Y, and -pi/2 faces +X.
        /// </summary>
        protected float rotation;
        protected float friction = .9f;
        protected Vector2 velocity;


        /// <summary>
        /// Counts up each frame and is capped at attackSpeed. ShootProjectile sets it to 0, and
        /// AttackCooledDown reports true once it is back at the cap.
        /// </summary>
        protected float attackTimer = 0;
        /// <summary>
        /// The stance routines clear and set it each frame, and the Possessed branch of Update sets
        /// it from the possessed cooldown. When it is true, Draw shows the attack sheet instead of
        /// the move sheet.
        /// </summary>
        protected bool attacking = false;

        /// <summary>
        /// ShootProjectile reads it to choose a sound, and ShootPossessedProjectile reads it to
        /// decide whether to add the diagonal shots.
        /// </summary>
        public Unit.AttackType attackType;

        /// <summary>
        /// In Guard it only ever holds a Unit. In Assault it can hold a Unit or, when no unit is
        /// near, a Location that is an enemy capital.
        /// </summary>
        protected Entity enemyTarget;
        /// <summary>
        /// Suicide keeps the first enemy capital it finds for good. Assault rewrites it for each
        /// enemy capital it scans, so it ends on the one in range or on the last one in the list.
        /// </summary>
        protected Capital enemyCapital;//This is initialized when a unit tries to assault, but it's the player's current capital we don't want to overwrite it so use a new var
        //******************************
        
        //*********************************
        //For guard
        //*********************************
        private Microsoft.Xna.Framework.Rectangle guardLocation;

        /// <summary>
        /// Life cycle of the unit: Alive or Possessed, then Dying for one second, then Dead.
        /// </summary>
        public Unit.State state = State.Alive;
        /// <summary>
        /// Draw uses Still and Moving to choose between the idle and walk sheets.
        /// </summary>
        public Unit.MovementType movementType = MovementType.Still;
        /// <summary>
        /// Starts as Guard, so a new unit anchors where it first updates.
        /// </summary>
        public Unit.Stance stance = Stance.Guard;
        /// <summary>
        /// Assault and Suicide set it true every frame, so a unit switched back to Guard anchors at
        /// wherever it then stands instead of at an older spot.
        /// </summary>
        public bool newGuard = true;//Guard stance needs this
        //**End**



        /******************
        //CONSTRUCTOR
        ******************/
        public Unit()
        { }
        /// <summary>
        /// When true, Draw shows only the plain sprite tinted by the owner's race, plus the rune if
        /// Possessed. It shows no orb and no animation sheets.
        /// </summary>
        public bool isEssence = false;
        /// <summary>
        /// Drawn each frame unless the unit is Dying or Dead, so it must be set before the first
        /// Draw.
        /// </summary>
        protected HealthBar myHealthBar;
        /// <summary>
        /// UpdateMove caches the spire it is heading for here. It is cleared once the spire's owner
        /// is this unit's owner, which starts a new search.
        /// </summary>
        public Spire nearestSpire = null;
        /// <summary>
        /// UpdateFindGolem caches the quarry it is heading for here. It is cleared once that
        /// quarry's GolemReady turns false.
        /// </summary>
        public Quary nearestQuary = null;
        //Unit-Spire Stuff
        private bool wait = false;//Turns on and off MoveTo()
        /// <summary>
        /// A squared distance. UpdateFindGolem resets it to 100000000 on every call, so only
        /// quarries within 10000 pixels can be chosen.
        /// </summary>
        private float nearestQDist = 1000000000;
        /// <summary>
        /// A squared distance. UpdateMove resets it to 100000000 on every call, so only spires
        /// within 10000 pixels can be chosen.
        /// </summary>
        private float nearestDist = 1000000000;
        private bool movingOutOfWay = false;
        public bool arrived = false;
        //Temporary and permanent powerups no matter what


        //Needed For spring powerup aura
        public float springAuraTimer = 0;
        /// <summary>
        /// Used for when a unit comes near summer aura (damage over time)
        /// </summary>
        public float summerAuraTimer = 0;
        /// <summary>
        /// The four aura flags are read once per Update. Summer and spring drive their timers, and
        /// autumn and winter recompute the damage bonuses.
        /// </summary>
        public bool AffectedBySummerAura = false;
        public bool AffectedByWinterAura = false;
        public bool AffectedByAutumnAura = false;
        public bool AffectedBySpringAura = false;
        /// <summary>
        /// Holds -10 percent of damage, truncated toward zero. With damage 25, -2.5 becomes -2, and
        /// with damage 9 it becomes 0.
        /// </summary>
        public int winterDamageBonus = 0;
        /// <summary>
        /// Holds 10 percent of damage, truncated. With damage 25 this gives 2. Only ShootProjectile
        /// adds it; possessed shots do not.
        /// </summary>
        public int autumnDamageBonus = 0;
        /// <summary>
        /// Updates this Unit's position, position of team orb,
        /// it's stance type, checks if it is dead.
        /// Called by Game1.PlayingUpdate for every unit in Entities
        /// </summary>
        /// <param name="gt"></param>
        /// <returns></returns>
        public void Update(GameTime gt, List<Entity> Entities,List<Projectile> proj)
        {

            //Checks we are in a geothermal room to do damage over time.
            //Can be combatted by spring aura
            if (AffectedBySummerAura)
            {
                // Milliseconds is only the millisecond part of the elapsed TimeSpan, which equals
                // the whole step for frames shorter than a second. The summer aura deals 10 damage
                // every 2 seconds, and leaving the aura discards any partial progress.
                summerAuraTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
                if (summerAuraTimer >= 2)
                {
                    // Reset to 0 rather than reduced by 2, so any time above 2 seconds in the tick
                    // frame is dropped.
                    summerAuraTimer = 0;
                    TakeDamage(10);
                }
            }
            else
                summerAuraTimer = 0;

                // Spring heals 1 hp every 0.2 seconds, which is 5 hp per second, never above
                // maxHp.
                if (AffectedBySpringAura)
            {
                springAuraTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
                if (springAuraTimer >= .2)
                {
                    springAuraTimer = 0;
                    hp++;
                    if (hp > maxHp)
                        hp = maxHp;
                }
            }
            else
                springAuraTimer = 0;
            // The bonus is recomputed every frame from the current damage, so it follows any
            // change to damage and drops to 0 the frame the flag clears.
            if (AffectedByAutumnAura)
            {
                autumnDamageBonus = (int)(damage * .1);
            }
            else
            {
                autumnDamageBonus = 0;
            }
            // With both flags set, the two bonuses cancel for damage values where the truncations
            // match.
            if (AffectedByWinterAura)
            {
                winterDamageBonus = (int)(-damage * .1);
            }
            else
            { winterDamageBonus = 0; }



            // Possessed units keep whatever Move set. Every other unit starts the frame Still, so
            // a stance routine must call MoveTo again to count as Moving.
            if (state != State.Possessed)
                movementType = MovementType.Still;

            // Capping the timer keeps AttackCooledDown true until a shot is fired. While the timer
            // is capped, the attack animation is held at frame 0.
            attackTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
            if (attackTimer > attackSpeed)
            {
                attackTimer = attackSpeed;
                attackAnimationTimer = 0;

            }

            // This branch caps the timer and resets the animation only while the unit is
            // Possessed.
            possessedAttackTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
            if (possessedAttackTimer > possessedAttackSpeed && state == State.Possessed)
            {
                possessedAttackTimer = possessedAttackSpeed;
                attackAnimationTimer = 0;
                possessedAttackAnimationTimer = 0;
            }






            // Both animation timers wrap at their cooldown. Frames are only picked over the first
            // half, so the last frame is held for the rest of each cycle.
            if (attacking)
            {
                attackAnimationTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
                if (attackAnimationTimer > attackSpeed)
                    attackAnimationTimer = 0;
                possessedAttackAnimationTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
                if (possessedAttackAnimationTimer > possessedAttackSpeed)
                    possessedAttackAnimationTimer = 0;
            }


            // The idle timer wraps after STILL_ANIMATE_SPEED seconds so the six-frame cycle
            // repeats.
            if (movementType == MovementType.Still)
            {
                stillTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
                if (stillTimer > STILL_ANIMATE_SPEED)
                    stillTimer = 0;
            }

            // The orb spins in every state, and the timer wraps every ORB_ROTATE_SPEED seconds.
            orbRotateTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
            if (orbRotateTimer > ORB_ROTATE_SPEED)
                orbRotateTimer = 0;

            // For example, rotation 0 gives (0, 1) and rotation pi/2 gives (-1, 0), a unit-length
            // vector that normal shots use as their heading.
            direction.X = (float)-System.Math.Sin(rotation);
            direction.Y = (float)System.Math.Cos(rotation);

            // Example: position (100, 200), a sprite of 40 by 60 and a collisionSize of 20 by 10
            // give X = 100 + 20 - 10 = 110, Y = 200 + 50 = 250, and a size of 20 by 10. The clamp
            // below runs after this, so the rectangle shows the clamped position only from the
            // next frame.
            collisionRect = new Rectangle((int)(position.X + sprite.Width / 2 - collisionSize.X / 2), (int)(position.Y + (sprite.Height - collisionSize.Y)), (int)collisionSize.X, (int)collisionSize.Y);

            // X is kept between 1 and the map width minus the collision width. Y uses the sprite
            // height for its lower bound instead.
            if (position.X <= 0)
                position.X = 1;
            else if (position.X >= owner.curMap.MyBounds().Width - Me().Width)
                position.X = owner.curMap.MyBounds().Width - Me().Width;

            // The top 75 pixels are kept clear, so Y is never below 76.
            if (position.Y <= 75)//Inventory bar
                position.Y = 76;
            else if (position.Y >= owner.curMap.MyBounds().Height - sprite.Height)
                position.Y = owner.curMap.MyBounds().Height - sprite.Height;


            // A possessed unit counts as attacking for the whole cooldown after a shot, which
            // keeps the attack sheet showing for possessedAttackSpeed seconds.
            if (state == State.Possessed)
            {

                if (possessedAttackTimer < possessedAttackSpeed)
                {
                    attacking = true;
                }
                else
                {
                    attacking = false;
                }
            }


            // Only Alive units run stance AI. Possessed, Dying and Dead units skip it.
            if (state == State.Alive)
            {


                if (movementType == MovementType.Moving)
                {
                    attackAnimationTimer = 0;

                }


                // Each routine decides this frame's attacking flag, target and movement. Guard is
                // the only branch that keeps newGuard unchanged.
                if (stance == Stance.Guard)
                    UpdateGuard(Entities, proj);
                else if (stance == Stance.Assault)
                {
                    newGuard = true;
                    UpdateAssault(Entities, proj);
                }
                else if (stance == Stance.Suicide)
                {
                    newGuard = true;
                    UpdateSuicide(Entities, proj);
                }
                else if (stance == Stance.Move)
                {
                    UpdateMove(Entities);
                }
                else if (stance == Stance.FindGolem)
                    UpdateFindGolem(Entities);

                // Unwait runs after the routine, so a Wait set before this frame has already
                // blocked this frame's MoveTo and is now cleared.
                Unwait();
            }
            else if (state == State.Dying)
            {
                // Dying lasts one second of game time, after which the unit is Dead and Draw shows
                // nothing more for it.
                dyingTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000f;
                if (dyingTimer >= 1f)
                {
                    // The timer is pinned at 1 so the last death frame is chosen if anything still
                    // reads it.
                    state = State.Dead;
                    PlayDeathSound();
                    dyingTimer = 1f;
                }
            }

            // The walk cycle restarts from frame 0 whenever the unit stops.
            if (movementType == MovementType.Moving)
                moveTimer += (float)gt.ElapsedGameTime.Milliseconds / 1000.0f;
            else
                moveTimer = 0;

            // Wraps the four-frame walk cycle.
            if (moveTimer >= moveAnimationSpeed)
                moveTimer = 0;


        }
       

        /***********************************************
         * Unit AI controller for different stances
         * *********************************************/
        public void UpdateGuard(List<Entity> Entities,List<Projectile> Projectiles)
        {
            // The anchor is a 1 by 1 rectangle at the collision center. The unit returns to it
            // when no enemy is near.
            if (newGuard)
            {
                guardLocation = new Rectangle(Me().Center.X, Me().Center.Y, 1, 1);
                newGuard = false;
            }
            // Cleared each call and set again only when an enemy is in attack range, so Draw stops
            // the attack animation the frame the enemy leaves.
            attacking = false;
            bool EnemyInRange = false;
            // The target is thrown away every frame, so the search below always runs and the unit
            // retargets to whichever enemy is nearest the guard point.
            if (enemyTarget != null)
                enemyTarget = null;
            //First find an enemy, if we aren't already attacking
            if (enemyTarget == null)
            {
                //Pythagorean theorem
                float shortestDist = (agroRange*agroRange) + 1;//Add one so an enemy exactly at agroRange still registers
                // Picks the living enemy unit with the smallest squared distance from the guard
                // point, not from this unit. Example: with agroRange 100 the limit is 10000, and
                // an enemy with dx 60 and dy 80 scores exactly 10000 and qualifies.
                foreach (Entity ent in Entities)
                {
                    if (ent.kind == Entity.Kind.Unit)
                    {
                        Unit tempUnit = (Unit)ent;
                        if (tempUnit != this)
                        {
                            //Check if enemy is within range and there is a new enemy to set as primary targeting
                            float deltaY = (float)Math.Abs(tempUnit.Me().Center.Y - guardLocation.Center.Y);
                            float deltaX = (float)Math.Abs(tempUnit.Me().Center.X - guardLocation.Center.X);

                            // Squared distances are compared throughout, so no square root is
                            // taken.
                            float distanceSquared = (deltaY * deltaY) + (deltaX * deltaX);

                            // Team is decided by comparing owner IDs, and units that are Dying or
                            // Dead are ignored.
                            if (distanceSquared <= (agroRange*agroRange)  //close enough
                                && owner.ID() != tempUnit.MyOwner().ID()//Not my team
                                && tempUnit.state != State.Dying && tempUnit.state != State.Dead
                                && distanceSquared < shortestDist
                                    )
                            { enemyTarget = tempUnit; EnemyInRange = true; shortestDist = distanceSquared; }

                        }


                    }
                }
            }


            // If no enemy was found, the target stays null and the unit either walks home or
            // stands still.
            if (!EnemyInRange)
            {
                enemyTarget = null;
            }



            //Turn to face enemy and shoot at them
            if (enemyTarget != null)
            {
                // Only Unit entities are assigned in the search, so this cast holds.
                Unit target = (Unit)enemyTarget;
                if (this.InRangeOf(target.Me()))
                {
                    attacking = true;
                    // The components are passed as (dy, dx) on purpose. RotationAngle returns
                    // atan2(-second, first), which is atan2(-dx, dy), the same angle MoveTo uses.
                    // For a target directly to the right (dx 10, dy 0) this gives -pi/2, and the
                    // direction becomes (1, 0).
                    Vector2 movement = new Vector2(target.Me().Center.Y - this.Me().Center.Y,
                        target.Me().Center.X - this.Me().Center.X);

                    // Facing is snapped straight to the target with no gradual turn.
                    rotation = RotationAngle(movement);

                    // A shot fires only when the cooldown is full. Otherwise the unit keeps facing
                    // the target and shows the attack animation.
                    if (AttackCooledDown())
                    {

                        ShootProjectile(Projectiles);
                    }
                }
                else// We know that for certain they are on enemy team
                {
                    // The enemy is within aggro range of the guard point but outside attack range
                    // of the unit, so the unit closes in. This can pull it away from the guard
                    // point until the enemy leaves aggro range.
                    MoveTo(target.Me());
                }
                    
            }
            else if (!Me().Intersects(guardLocation) && enemyTarget == null)
            {
                MoveTo(guardLocation);
            }
        }
        /// <summary>
        /// Enemy units take priority over capitals. With no unit in aggro range, the unit shoots an
        /// enemy capital within range + 100 or else walks toward the last enemy capital recorded.
        /// </summary>
        public void UpdateAssault(List<Entity> Entities, List<Projectile> proj)
        {
            // The search below always runs from scratch because the target is cleared each call,
            // measuring distance from the unit's own center.
            attacking = false;
            bool EnemyInRange = false;
            bool StrucInRange = false;
            enemyTarget = null;
            //First find an enemy, if we aren't already attacking

            //Pythagorean theorem
            float shortestDist = (agroRange * agroRange) + 1;//Add one so an enemy exactly at agroRange still registers
            // Same rules as the Guard search: the nearest living enemy unit within agroRange wins,
            // with squared distances compared.
            foreach (Entity ent in Entities)
            {
                if (ent.kind == Entity.Kind.Unit)
                {
                    Unit tempUnit = (Unit)ent;
                    if (tempUnit != this)
                    {
                        //Check if enemy is within range and there is a new enemy to set as primary targeting
                        float deltaY = (float)Math.Abs(tempUnit.Me().Center.Y - Me().Center.Y);
                        float deltaX = (float)Math.Abs(tempUnit.Me().Center.X - Me().Center.X);

                        float distanceSquared = (deltaY * deltaY) + (deltaX * deltaX);

                        // The team check compares owner IDs, so units of every other player count
                        // as enemies.
                        if (distanceSquared <= (agroRange * agroRange)  //close enough
                            && tempUnit.MyOwner().ID() != owner.ID()//Not my team
                            && tempUnit.state != State.Dead && tempUnit.state != State.Dying
                            && distanceSquared < shortestDist)
                        { enemyTarget = tempUnit; EnemyInRange = true; shortestDist = distanceSquared; }

                    }


                }
            }

            //If we didn't find a unit to shoot then find an enemy capital
            if (!EnemyInRange)
            {
                // A capital counts as in reach when its center lies within range + 100 pixels. The
                // first such capital in list order is used, and the loop stops there.
                foreach (Entity ent in Entities)
                {
                    if (ent.kind == Entity.Kind.Location)
                    {
                        Location location = (Location)ent;
                        if (location.type == Location.Type.Capital &&
                             location.MyOwner().ID() != owner.ID())
                        {

                            // Set before the distance test, so an out-of-reach capital still
                            // becomes the walking goal used further down.
                            enemyCapital = (Capital)location;
                            //Check if enemy is within range and there is a new enemy to set as primary targeting
                            float deltaY = (float)Math.Abs(location.Me().Center.Y - Me().Center.Y);
                            float deltaX = (float)Math.Abs(location.Me().Center.X - Me().Center.X);

                            float distanceSquared = (deltaY * deltaY) + (deltaX * deltaX);

                            // Example: with range 150 the limit is 250 pixels, or 62500 when
                            // squared, measured to the capital's center.
                            if (distanceSquared <= ((range+100) * (range+100)))  //close enough
                            { enemyTarget = location; EnemyInRange = true; StrucInRange = true; break; }

                        }
                    }
                }
            }
            else
            {
                //Turn to face enemy and shoot at them
                Unit temp= (Unit)enemyTarget;
                // The same attack-or-chase logic as Guard. Because StrucInRange stays false on
                // this path, neither of the branches after it runs.
                if (InRangeOf(temp.Me()))
                {
                    attacking = true;
                    Vector2 movement = new Vector2(temp.Me().Center.Y - this.Me().Center.Y,
                        temp.Me().Center.X - this.Me().Center.X);

                    rotation = RotationAngle(movement);

                    if (AttackCooledDown())
                    {

                        ShootProjectile(proj);
                    }
                }
                else
                {
                    // Chasing uses the enemy's collision rectangle, so the unit heads for its
                    // center.
                    MoveTo(temp.Me());
                }
            }
            // Both flags are true only when the capital search found a capital in reach. The unit
            // then faces it and fires whenever the cooldown allows.
            if (EnemyInRange && StrucInRange)
            {
                attacking = true;
                Location temp = (Location)enemyTarget;
                Vector2 movement = new Vector2(temp.Me().Center.Y - this.Me().Center.Y,
                    temp.Me().Center.X - this.Me().Center.X);

                rotation = RotationAngle(movement);

                if (AttackCooledDown())
                {

                    ShootProjectile(proj);
                }
            }
                //Move toward the enemy capital
            else if (!EnemyInRange && !StrucInRange && enemyCapital != null)
            {
                MoveTo(enemyCapital.Me());
            }
        }
        /// <summary>
        /// The unit ignores enemy units entirely. It walks to one cached enemy capital and fires at
        /// it from within range + 100 pixels of its center.
        /// </summary>
        public void UpdateSuicide(List<Entity> Entities, List<Projectile> proj)
        {


            //Find the first enemy capital in Entities
            if (enemyCapital == null)
            {
                // Runs only until a capital is cached. If Entities holds no enemy capital,
                // enemyCapital stays null and the unit stands where it is.
                foreach (Entity ent in Entities)
                {
                    // The first enemy capital in list order is taken, whatever its distance.
                    if (ent.kind == Entity.Kind.Location)
                    {
                        Location location = (Location)ent;
                        if (location.type == Location.Type.Capital &&
                             location.MyOwner().ID() != owner.ID())
                        {
                            //Needed to have this persist for aiming and movement
                            enemyCapital = (Capital)location;
                            break;

                        }
                    }
                }
            }
            // With no enemy capital, nothing else in this routine runs and the unit stays Still
            // this frame.
            if (enemyCapital == null)
                return;

            //Check if enemy is within range and there is a new enemy to set as primary targeting
            float deltaY = (float)Math.Abs(enemyCapital.Me().Center.Y - Me().Center.Y);
            float deltaX = (float)Math.Abs(enemyCapital.Me().Center.X - Me().Center.X);

            float distanceSquared = (deltaY * deltaY) + (deltaX * deltaX);
            // The same reach test as Assault, for example range 150 allows 250 pixels. Inside it
            // the unit stops moving and only shoots.
            if (distanceSquared <= ((range + 100) * (range+100))) //close enough
                    {

                //Stop walking
                //Turn to face enemy and shoot at them
                attacking = true;
                // The components are passed as (dy, dx) for RotationAngle, as in Guard.
                Vector2 movement = new Vector2(enemyCapital.Me().Center.Y - this.Me().Center.Y,
                    enemyCapital.Me().Center.X - this.Me().Center.X);

                rotation = RotationAngle(movement);

                if (AttackCooledDown())
                {

                    ShootProjectile(proj);
                }


                    }

                //Move toward enemy capital
             else 
                 MoveTo(enemyCapital.Me());

        }
        /// <summary>
        /// Heads for the nearest spire that is neutral or owned by another player. When its
        /// collision box touches the spire's center rectangle, the unit hands its orb over with
        /// TakeOrb and is removed by becoming Dead.
        /// </summary>
        public void UpdateMove(List<Entity> Entities)
        {

            // Reset on every call so the search compares fresh squared distances, with a cut-off
            // of 10000 pixels.
            nearestDist = 100000000;
            // This compares owner references rather than IDs. While the cached spire still belongs
            // to someone else, no new search runs, even if another spire is now closer.
            if (nearestSpire != null)
                //If the spire changed owners, silly player
                if (nearestSpire.MyOwner() == owner)
                    nearestSpire = null;
            //First find a neutral, if we aren't already capturing
            if (nearestSpire == null)
            {
                //Pathagorean themo
                foreach (Entity ent in Entities)
                {
                    if (ent.kind == Entity.Kind.Location)
                    {
                        Location location = (Location)ent;
                        if (location.type == Location.Type.Spire)
                        {
                            Spire tempSpire=(Spire)location;
                            // Neutral spires have a null owner. That case is tested first so the
                            // ID comparison below never runs on null.
                            if(tempSpire.MyOwner()==null)//This is a neutral
                            {
                                float deltaX = tempSpire.MyCenter().Center.X - Me().Center.X;
                                float deltaY = tempSpire.MyCenter().Center.Y - Me().Center.Y;
                                deltaX *= deltaX;
                                deltaY *= deltaY;
                                float distance = deltaX + deltaY;
                                if (distance < nearestDist)
                                {
                                    nearestSpire = tempSpire; nearestDist = distance;
                                }
                            }
                            else if (tempSpire.MyOwner().ID() != owner.ID())// Its a spire, but its not mine.
                            {
                                float deltaX = tempSpire.MyCenter().Center.X - Me().Center.X;
                                float deltaY = tempSpire.MyCenter().Center.Y - Me().Center.Y;
                                deltaX *= deltaX;
                                deltaY *= deltaY;
                                float distance = deltaX + deltaY;
                                if (distance < nearestDist)
                                {
                                    nearestSpire = tempSpire; nearestDist = distance;
                                }
                            }

                        }
                    }
                }     
            }


            // The state check repeats Update's own condition, so this block runs only for Alive
            // units.
            if (state == State.Alive && nearestSpire != null)
            {
                // The target is the spire's center rectangle, not its full bounds.
                if (nearestSpire.MyCenter().Intersects(Me()))
                {
                    nearestSpire.TakeOrb(owner);
                    // The unit becomes Dead directly, so it skips the death animation and the
                    // death sound, and its health bar stops drawing.
                    state = State.Dead;
                }
                else
                {
                    //Move toward spire
                    MoveTo(nearestSpire.MyCenter());
                }
            }
        }
        /// <summary>
        /// Works like UpdateMove, but the targets are quarries whose GolemReady is true. Reaching
        /// one hands over the orb and ends the unit at once.
        /// </summary>
        public void UpdateFindGolem(List<Entity> Entities)
        {

            // Reset on every call so only quarries within 10000 pixels, compared by squared
            // distance, can be chosen.
            nearestQDist = 100000000;
            //If we lost the quary from when we first found it, start over!
            if (nearestQuary != null)
                //Check quarry doesn't have a golem
                if (!nearestQuary.GolemReady())
                    nearestQuary = null;
            //First find a quarry with a golem ready, if we don't already have one
            if (nearestQuary == null)
            {
                //Pathagorean themo
                foreach (Entity ent in Entities)
                {
                    if (ent.kind == Entity.Kind.Location)
                    {
                        Location location = (Location)ent;
                        //Find quary
                        if (location.type == Location.Type.Quary)
                        {
                            Quary tempQuary = (Quary)location;
                            // A quarry without a ready golem is never chosen. If none is ready,
                            // nearestQuary stays null and the unit stands still.
                            if (tempQuary.GolemReady())//We found a golem ready quary
                            {
                                float deltaX = tempQuary.MyCenter().Center.X - Me().Center.X;
                                float deltaY = tempQuary.MyCenter().Center.Y - Me().Center.Y;
                                deltaX *= deltaX;
                                deltaY *= deltaY;
                                float distance = deltaX + deltaY;
                                if (distance < nearestQDist)
                                {
                                    nearestQuary = tempQuary; nearestQDist = distance;
                                }
                            }
                        }
                    }
                }
            }


            // MoveTo here targets the quarry's center rectangle.
            if (state == State.Alive && nearestQuary != null)
            {
                if (nearestQuary.MyCenter().Intersects(Me()))
                {
                    // The orb goes to this unit's owner through the quarry.
                    nearestQuary.TakeOrb(owner);
                    // As in UpdateMove, the unit becomes Dead directly with no Dying frames.
                    state = State.Dead;
                }
                else
                {
                    //Move toward quary
                    MoveTo(nearestQuary.MyCenter());
                }
            }
        }

        /// <summary>
        /// Offset shifts map coordinates to screen coordinates for every draw call. Alive and
        /// Possessed units pick one body sheet in priority order: move, then attack, then still,
        /// then the plain sprite.
        /// </summary>
        public void Draw(SpriteBatch sp, Vector2 Offset)
        {

            // Assigned in each branch just before the draw call that uses it.
            Rectangle spriteRectangle;
            //ALIVE Draw!
            if (state == State.Alive || state == State.Possessed)
            {
                //If we are an essence in storage there's no reason to draw us animating
                if (isEssence)
                {
                    // A race outside these four draws no body at all.
                    if(owner.race==Player.Race.Winter)
                    sp.Draw(sprite, new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.Cyan);
                    else if(owner.race==Player.Race.Autumn)
                        sp.Draw(sprite, new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.OrangeRed);
                    else if(owner.race==Player.Race.Spring)
                        sp.Draw(sprite, new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.LimeGreen);
                    else if(owner.race==Player.Race.Summer)
                        sp.Draw(sprite, new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.Yellow);

                    // The rune sits 10 pixels left and 15 pixels above the sprite center, the same
                    // placement as for non-essence units.
                    if (state == State.Possessed)
                    {
                        if (owner.race == Player.Race.Winter)
                            sp.Draw(winterRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                        else if (owner.race == Player.Race.Autumn)
                            sp.Draw(autumnRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                        else if (owner.race == Player.Race.Spring)
                            sp.Draw(springRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                        else if (owner.race == Player.Race.Summer)
                            sp.Draw(summerRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                    }
                }
                else
                {
                    // Frame choice for an orb cycle of 0.3 seconds: timer above 0.2 gives the
                    // third frame, above 0.1 the second, otherwise the first. The orb is drawn 5
                    // pixels right of and 10 pixels above the sprite's corner, tinted with the
                    // owner's color.
                    if (orbRotateSheetBot != null && orbRotateSheetTop != null)
                    {
                        // The frame width is the sheet width divided by 3 in integer math, so any
                        // leftover columns on the right are never shown.
                        if (orbRotateTimer > (ORB_ROTATE_SPEED / 3 * 2))
                            spriteRectangle = new Rectangle(orbRotateSheetBot.Width / 3 * 2, 0, orbRotateSheetBot.Width / 3, orbRotateSheetBot.Height);
                        else if (orbRotateTimer > ORB_ROTATE_SPEED / 3)
                            spriteRectangle = new Rectangle(orbRotateSheetBot.Width / 3, 0, orbRotateSheetBot.Width / 3, orbRotateSheetBot.Height);
                        else
                            spriteRectangle = new Rectangle(0, 0, orbRotateSheetBot.Width / 3, orbRotateSheetBot.Height);

                        // The bottom half is drawn first so the body covers it.
                        sp.Draw(orbRotateSheetBot, new Vector2(position.X + Offset.X + 5, position.Y + Offset.Y - 10), spriteRectangle, owner.myColor);
                    }
                    // Attacking takes priority over walking, so a unit that moves and shoots in
                    // the same frame shows the attack sheet.
                    if (movementType == MovementType.Moving && moveSheet != null && !attacking)
                    {
                        // With moveAnimationSpeed 0.6 the thresholds are 0.45, 0.3 and 0.15
                        // seconds.
                        if (moveTimer > moveAnimationSpeed / 4 * 3)
                            spriteRectangle = new Rectangle(moveSheet.Width / 4 * 3, 0, moveSheet.Width / 4, moveSheet.Height);
                        else if (moveTimer > moveAnimationSpeed / 4 * 2)
                            spriteRectangle = new Rectangle(moveSheet.Width / 4 * 2, 0, moveSheet.Width / 4, moveSheet.Height);
                        else if (moveTimer > moveAnimationSpeed / 4)
                            spriteRectangle = new Rectangle(moveSheet.Width / 4, 0, moveSheet.Width / 4, moveSheet.Height);
                        else
                            spriteRectangle = new Rectangle(0, 0, moveSheet.Width / 4, moveSheet.Height);

                        //Always the front facing sprite
                        sp.Draw(moveSheet, new Vector2(position.X + Offset.X, position.Y + Offset.Y - (moveSheet.Height - sprite.Height)), spriteRectangle, Color.White);
                    }
                    else if (attacking && attackSheet != null)
                    {
                        // With attackSpeed 1 the thresholds are 0.125, 0.25 and 0.375 seconds.
                        // Frame 3 then stays up until the timer wraps.
                        if (state == State.Alive)
                        {
                            // The sheet is lifted by its extra height over the sprite, so a taller
                            // sheet grows upward from the sprite's bottom edge.
                            if (attackAnimationTimer > (attackSpeed / 2 / 4 * 3))
                                spriteRectangle = new Rectangle(attackSheet.Width / 4 * 3, 0, attackSheet.Width / 4, attackSheet.Height);
                            else if (attackAnimationTimer > (attackSpeed / 2 / 4 * 2))
                                spriteRectangle = new Rectangle(attackSheet.Width / 4 * 2, 0, attackSheet.Width / 4, attackSheet.Height);
                            else if (attackAnimationTimer > (attackSpeed / 2 / 4))
                                spriteRectangle = new Rectangle(attackSheet.Width / 4, 0, attackSheet.Width / 4, attackSheet.Height);
                            else
                                spriteRectangle = new Rectangle(0, 0, attackSheet.Width / 4, attackSheet.Height);


                            sp.Draw(attackSheet, new Vector2(position.X + Offset.X, position.Y + Offset.Y - (attackSheet.Height - sprite.Height)), spriteRectangle, Color.White);
                        }
                        else if (state == State.Possessed)
                        {
                            // The 4 frames play over the first half of possessedAttackSpeed; at its 0.5 seconds the
                            // thresholds are 0.0625, 0.125 and 0.1875 seconds.
                            if (possessedAttackAnimationTimer > (possessedAttackSpeed / 2 / 4 * 3))
                                spriteRectangle = new Rectangle(attackSheet.Width / 4 * 3, 0, attackSheet.Width / 4, attackSheet.Height);
                            else if (possessedAttackAnimationTimer > (possessedAttackSpeed / 2 / 4 * 2))
                                spriteRectangle = new Rectangle(attackSheet.Width / 4 * 2, 0, attackSheet.Width / 4, attackSheet.Height);
                            else if (possessedAttackAnimationTimer > (possessedAttackSpeed / 2 / 4))
                                spriteRectangle = new Rectangle(attackSheet.Width / 4, 0, attackSheet.Width / 4, attackSheet.Height);
                            else
                                spriteRectangle = new Rectangle(0, 0, attackSheet.Width / 4, attackSheet.Height);


                            sp.Draw(attackSheet, new Vector2(position.X + Offset.X, position.Y + Offset.Y - (attackSheet.Height - sprite.Height)), spriteRectangle, Color.White);
                        }
                    }
                    else if (movementType == MovementType.Still && stillSheet != null)
                    {
                        // Thresholds are checked from the last frame down, so the first one passed
                        // decides the frame.
                        if (stillTimer > (STILL_ANIMATE_SPEED / 6 * 5))
                            spriteRectangle = new Rectangle(stillSheet.Width / 6 * 5, 0, stillSheet.Width / 6, stillSheet.Height);
                        else if (stillTimer > (STILL_ANIMATE_SPEED / 6 * 4))
                            spriteRectangle = new Rectangle(stillSheet.Width / 6 * 4, 0, stillSheet.Width / 6, stillSheet.Height);
                        else if (stillTimer > (STILL_ANIMATE_SPEED / 6 * 3))
                            spriteRectangle = new Rectangle(stillSheet.Width / 6 * 3, 0, stillSheet.Width / 6, stillSheet.Height);
                        else if (stillTimer > (STILL_ANIMATE_SPEED / 6 * 2))
                            spriteRectangle = new Rectangle(stillSheet.Width / 6 * 2, 0, stillSheet.Width / 6, stillSheet.Height);
                        else if (stillTimer > (STILL_ANIMATE_SPEED / 6))
                            spriteRectangle = new Rectangle(stillSheet.Width / 6, 0, stillSheet.Width / 6, stillSheet.Height);
                        else
                            spriteRectangle = new Rectangle(0, 0, stillSheet.Width / 6, stillSheet.Height);

                        // Drawn untinted, like the move and attack sheets. Only the orb and the
                        // death sheet carry team color.
                        sp.Draw(stillSheet, new Vector2(position.X + Offset.X, position.Y + Offset.Y - (stillSheet.Height - sprite.Height)), spriteRectangle, Color.White);
                    }
                    else
                        sp.Draw(sprite, new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.White);

                    // The rune is drawn after the body sheet so it shows on top of it.
                    if (state == State.Possessed)
                    {
                        if (owner.race == Player.Race.Winter)
                            sp.Draw(winterRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                        else if (owner.race == Player.Race.Autumn)
                            sp.Draw(autumnRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                        else if (owner.race == Player.Race.Spring)
                            sp.Draw(springRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                        else if (owner.race == Player.Race.Summer)
                            sp.Draw(summerRune, new Vector2(position.X + (sprite.Width / 2) - 10 + Offset.X, position.Y + (sprite.Height / 2) - 15 + Offset.Y), Color.White);
                    }

                    //Orb tops, they're only using 3 images per color
                    if (orbRotateSheetBot != null && orbRotateSheetTop != null)
                    {
                        // The same three-frame choice as the bottom orb, using the top sheet's
                        // width.
                        if (orbRotateTimer > (ORB_ROTATE_SPEED / 3 * 2))
                            spriteRectangle = new Rectangle(orbRotateSheetTop.Width / 3 * 2, 0, orbRotateSheetTop.Width / 3, orbRotateSheetTop.Height);
                        else if (orbRotateTimer > ORB_ROTATE_SPEED / 3)
                            spriteRectangle = new Rectangle(orbRotateSheetTop.Width / 3, 0, orbRotateSheetTop.Width / 3, orbRotateSheetTop.Height);
                        else
                            spriteRectangle = new Rectangle(0, 0, orbRotateSheetTop.Width / 3, orbRotateSheetTop.Height);

                        // Drawn last so the top half of the orb overlaps the body.
                        sp.Draw(orbRotateSheetTop, new Vector2(position.X + Offset.X + 5, position.Y + Offset.Y - 10), spriteRectangle, owner.myColor);
                    }
                }

            }
            else if (state == State.Dying)
            {
                //Figure out what animation we are on
                if (deadSheet != null)
                {

                    // Six frames over the one Dying second, with thresholds at sixths: for
                    // example, a dyingTimer of 0.6 is above 3/6 but not 4/6, so frame 3 is shown.
                    if (dyingTimer > (5 / 6f))
                        spriteRectangle = new Rectangle(deadSheet.Width / 6 * 5, 0, deadSheet.Width / 6, deadSheet.Height);
                    else if (dyingTimer > (4 / 6f))
                        spriteRectangle = new Rectangle(deadSheet.Width / 6 * 4, 0, deadSheet.Width / 6, deadSheet.Height);
                    else if (dyingTimer > (3 / 6f))
                        spriteRectangle = new Rectangle(deadSheet.Width / 6 * 3, 0, deadSheet.Width / 6, deadSheet.Height);
                    else if (dyingTimer > (2 / 6f))
                        spriteRectangle = new Rectangle(deadSheet.Width / 6 * 2, 0, deadSheet.Width / 6, deadSheet.Height);
                    else if (dyingTimer > (1 / 6f))
                        spriteRectangle = new Rectangle(deadSheet.Width / 6, 0, deadSheet.Width / 6, deadSheet.Height);
                    else
                        spriteRectangle = new Rectangle(0, 0, deadSheet.Width / 6, deadSheet.Height);

                    

                    // The death frame is centered on the sprite: X + sprite.Width / 2 - frameWidth
                    // / 2. Only a unit whose name is "Golem" is drawn untinted.
                    if(name!="Golem")
                    sp.Draw(deadSheet, new Vector2(position.X + Offset.X+(sprite.Width/2)-((deadSheet.Width/6)/2), position.Y + Offset.Y - (deadSheet.Height - sprite.Height)), spriteRectangle,owner.myColor);
                    else//Golem death is drawn white
                        sp.Draw(deadSheet, new Vector2(position.X + Offset.X + (sprite.Width / 2) - ((deadSheet.Width / 6) / 2), position.Y + Offset.Y - (deadSheet.Height - sprite.Height)), spriteRectangle, Color.White);
                }


            }
            // The bar is placed at the collision rectangle shifted by Offset and also shows the
            // current stance.
            if (state != State.Dead && state != State.Dying)
                myHealthBar.Draw(sp, hp, maxHp, stance, MeRelative(Offset));
        }

        /**************************************************************************************
         * Simple getters and setters for units needed by AI managers
         * (Used by Player and Game1)
         * ************************************************************************************/

        public Vector2 MyPosition()
        {
            return position;
        }
        /// <summary>
        /// The collision rectangle is not rebuilt here, so Me() keeps the old box until the next
        /// Update or MoveAway call.
        /// </summary>
        public void SetPosition(Vector2 x)
        {
            // Nothing here clamps the value to the map, but Update's bounds check will pull it
            // back inside the next frame.
            position = x;
        }
        public float MySpeed()
        {
            return speed;
        }
        public float MyPossessedSpeed()
        {
            return possessedSpeed;
        }
        public int MyHp()
        {
            return hp;
        }
        public int MyMaxHp()
        {
            return maxHp;
        }
        public int MyDamage()
        {
            return damage;
        }
        public Player MyOwner()
        {
            return owner;
        }
        /// <summary>
        /// The flag only blocks the position change inside MoveTo. Move and the MoveAway methods
        /// ignore it.
        /// </summary>
        public void Wait()
        {
            wait = true;
        }
        /// <summary>
        /// Also called by MoveAwayFromMe on the unit that asked, once the two no longer overlap.
        /// </summary>
        public void Unwait()
        {
            wait = false;
        }
        /// <summary>
        /// Returns the box as of the last rebuild, which may trail the position after SetPosition,
        /// Move or MoveTo.
        /// </summary>
        public Rectangle Me()
        {
            return collisionRect;
        }
        /// <summary>
        /// Returns a rectangle centered where the unit is on the current player's screen, despite where they are
        /// </summary>
        /// <param name="Offset"></param>
        /// <returns></returns>
        public Rectangle MeRelative(Vector2 Offset)
        {
            // Offset is truncated to int before it is added, matching the integer Rectangle.
            return new Rectangle(collisionRect.X+(int)Offset.X,collisionRect.Y+(int)Offset.Y,collisionRect.Width,collisionRect.Height);
        }

        /***********************************************
         * End Simple getters and setters for units needed by AI managers
         * (Used by Player and Game1)
         * *********************************************/




        /*********************************
         * Range checks, movement, aiming and shooting
         ********************************/
        /// <summary>
        /// Check if the target is within the attack range of the unit
        /// </summary>
        /// <param name="tar"></param>
        /// <returns></returns>
        public bool InRangeOf(Rectangle tar)
        {
            // Half of the shorter side is added to the attack range, so larger targets can be hit
            // from further away. Integer division drops any half pixel.
            float shortSide;
            if (tar.Width > tar.Height)
                shortSide = tar.Height / 2;
            else
                shortSide = tar.Width / 2;


            // Example: a 40 by 20 target adds 10, so with range 50 the target counts as in range
            // when its center is within 60 pixels, or 3600 squared.
            float addition = shortSide;
            float deltaY = (float)Math.Abs(tar.Center.Y - Me().Center.Y);
            float deltaX = (float)Math.Abs(tar.Center.X - Me().Center.X);

            float distanceSquared = (deltaY * deltaY) + (deltaX * deltaX);

            // The comparison is inclusive, so a center exactly at range + addition is in range.
            if (distanceSquared <= ((range + addition) * (range + addition)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Possessed unit movement method
        /// </summary>
        /// <param name="moveDir"></param>
        /// <param name="gt"></param>
        public void Move(Vector2 moveDir, GameTime gt)
        {
            // The step length is possessedSpeed whatever moveDir's length. A zero moveDir gives an
            // angle of 0, so the unit steps toward +Y. The step is a fixed amount per call and is
            // not scaled by gt.
            rotation = (float)(System.Math.Atan2(-moveDir.X, moveDir.Y));

            // Sin and cos of that angle give the same heading as moveDir, by the direction
            // convention used in Update.
            position.X -= (float)(possessedSpeed * System.Math.Sin(rotation));
            position.Y += (float)(possessedSpeed * System.Math.Cos(rotation));
            movementType = MovementType.Moving;
        }

        /// <summary>
        /// Moving toward enemy or friendly target
        /// which is denoted in the normal move method
        /// </summary>
        /// <param name="target"></param>
        public void MoveTo(Rectangle target)
        {
            // While waiting, the unit stays put but is still marked Moving below, so it shows the
            // walk animation.
            if (!wait)
            {
                Vector2 movement = new Vector2(target.Center.X - Me().Center.X,
                    target.Center.Y - this.Me().Center.Y);
                // Normalizing does not change the angle atan2 returns. The step length comes from
                // speed alone.
                if (movement.Length() > 1)
                    movement.Normalize();

                // If both centers coincide, both components are 0, the angle is 0, and the unit
                // steps speed pixels toward +Y.
                rotation = (float)(System.Math.Atan2(-movement.X, movement.Y));

                position.X -= (float)(speed * System.Math.Sin(rotation));
                position.Y += (float)(speed * System.Math.Cos(rotation));
            }

            // Set even when wait blocked the step, which keeps Update's walk timer running.
            movementType = MovementType.Moving;
        }
        /// <summary>
        /// Pushes this unit one step straight away from tar's center, using the possessed speed
        /// when Possessed, and rebuilds the collision box at once so later checks in the same frame
        /// see the new spot.
        /// </summary>
        public void MoveAwayFrom(Rectangle tar)
        {
            Vector2 targetLoc = new Vector2(tar.Center.X, tar.Center.Y);
            Vector2 unitLoc = new Vector2(Me().Center.X, Me().Center.Y);
            float diffX = unitLoc.X - targetLoc.X;
            float diffY = unitLoc.Y - targetLoc.Y;


            Vector2 movement = new Vector2(diffX, diffY);
            // If both centers coincide the vector is zero and has no direction to normalize.
            movement.Normalize();
            if (state == State.Possessed)
            {
                position.X += movement.X * possessedSpeed;
                position.Y += movement.Y * possessedSpeed;
            }
            else
            {
                position.X += (movement.X * speed);
                position.Y += (movement.Y * speed);
            }
            // The same formula as in Update, repeated so Me() is current right after the push.
            collisionRect = new Rectangle((int)(position.X + sprite.Width / 2 - collisionSize.X / 2), (int)(position.Y + (sprite.Height - collisionSize.Y)), (int)collisionSize.X, (int)collisionSize.Y);
        }
        /// <summary>
        /// Steps this unit away from asker and then releases asker's Wait if the two boxes no
        /// longer overlap. This lets a blocked unit ask a blocking one to clear the way.
        /// </summary>
        public void MoveAwayFromMe(Unit asker)
        {
            Vector2 askerLoc = new Vector2(asker.Me().Center.X, asker.Me().Center.Y);
            Vector2 myLoc = new Vector2(Me().Center.X, Me().Center.Y);
            float diffX = myLoc.X - askerLoc.X;
            float diffY = myLoc.Y - askerLoc.Y;

            // Any offset smaller than 5 in magnitude is pushed 2 further from zero on each axis,
            // so the vector is never zero. Example: a difference of (0, 3) becomes (2, 5), and
            // (-1, 0) becomes (-3, 2).
            if (diffX >= 0 && diffX < 5)
                diffX += 2;
            else if (diffX < 0 && diffX > -5)
                diffX -= 2;

            if (diffY >= 0 && diffY < 5)
                diffY += 2;
            else if (diffY < 0 && diffY > -5)
                diffY -= 2;

            Vector2 movement = new Vector2(diffX, diffY);
            // The padding above changes the heading only when the two centers are close, pushing
            // the step toward a diagonal.
            movement.Normalize();
            if (state == State.Possessed)
            {
                position.X += movement.X * possessedSpeed;
                position.Y += movement.Y * possessedSpeed;
            }
            else
            {
                position.X += movement.X * speed;
                position.Y += movement.Y * speed;
            }
            // Rebuilt before the intersection test below, so that test uses the moved box.
            collisionRect = new Rectangle((int)(position.X + sprite.Width / 2 - collisionSize.X / 2), (int)(position.Y + (sprite.Height - collisionSize.Y)), (int)collisionSize.X, (int)collisionSize.Y);

            // Release happens only once the boxes are apart. Otherwise asker stays waiting until
            // its own Update clears the flag.
            if (!Me().Intersects(asker.Me()))
                asker.Unwait();
        }

        /// <summary>
        ///Good for finding the angle needed to face a target by translating
        ///That vector to a radian, rotatable angle.
        /// </summary>
        /// <param name="tar"></param>
        /// <returns></returns>
        public float RotationAngle(Vector2 tar)
        {
            // Normalizing leaves the angle unchanged, so this step only affects vectors whose
            // length is over 1.
            if (tar.Length() > 1)
                tar.Normalize();

            // Returns atan2(-Y, X). Callers pass (dy, dx), which turns this into atan2(-dx, dy),
            // the angle MoveTo computes. Passing an ordinary (dx, dy) vector would give a
            // different facing.
            return (float)(System.Math.Atan2(-tar.Y, tar.X));
        }

        /// <summary>
        /// Handy Method for Turning an angle to match a target
        /// </summary>
        /// <param name="currentAngle"></param>
        /// <param name="target"></param>
        /// <param name="TurnRate"></param>
        /// <returns></returns>
        public float TurnToFace(float currentAngle, Vector2 target, float TurnRate)
        {
            // A zero target gives no angle, so the current angle is returned unchanged.
            if (target == Vector2.Zero)
                return currentAngle;
            else
            {

                // This uses the same atan2(-Y, X) form as RotationAngle.
                float desiredAngle = (float)(System.Math.Atan2(-target.Y, target.X));

                // The difference is wrapped into the range -pi to pi so the turn always takes the
                // shorter way round.
                float difference = currentAngle - desiredAngle;
                while (difference > MathHelper.Pi) difference -= MathHelper.TwoPi;
                while (difference < -MathHelper.Pi) difference += MathHelper.TwoPi;

                // The step grows with the error. Example: current 0, desired pi/2 and rate 0.05
                // give a difference of -1.571, a step of 0.0785, and a result of 0.0785.
                TurnRate *= Math.Abs(difference);//Turn faster the further we are off

                // The step is capped at the remaining difference, so the result never overshoots
                // the desired angle.
                return (difference < 0 ?
                            currentAngle + Math.Min(TurnRate, -difference) :
                                currentAngle - Math.Min(TurnRate, difference));
            }
        }

        /// <summary>
        /// Fires this unit's normal shot from its collision center, with damage including both aura
        /// bonuses. Units named "Sensei" and "Sol" add further projectiles in fixed directions
        /// around their facing.
        /// </summary>
        public void ShootProjectile(List<Projectile> proj)
        {
            // For AttackType.None no sound plays, but the shot is still created.
            if (attackType == AttackType.AOE || attackType == AttackType.Range)
                PlayProjectileSound();
            else if (attackType == AttackType.Melee)
                PlayMeleeSound();
            
            // Resetting here restarts the cooldown, and Update's cap brings the timer back to
            // attackSpeed.
            attackTimer = 0;

            // The main shot travels along direction and carries rotation as its sprite angle.
            // Example: damage 20 with autumn only gives 20 + 0 + 2 = 22.
            proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, direction, this, rotation));


            // Sensei adds three shots: two perpendicular to the facing and one straight behind it.
            // Together with the main shot that makes four, 90 degrees apart.
            if (name == "Sensei")
            {
                //Right
                Vector2 Dir = Vector2.Zero;
                // For rotation 0, direction is (0, 1) and this vector is (1, 0), a quarter turn
                // from the facing.
                Dir.X = (float)Math.Cos(rotation);
                Dir.Y = (float)Math.Sin(rotation);

                // With a turn rate of 100, the step always covers the whole difference.
                // TurnToFace then returns the angle of the vector given, which becomes
                // the extra projectile's sprite rotation.
                float extraShotRotation = TurnToFace(rotation, new Vector2((float)Math.Sin(rotation), (float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //LEFT
                Dir.X = -(float)Math.Cos(rotation);
                // The negation of the previous vector, which points to the opposite side.
                Dir.Y = -(float)Math.Sin(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Sin(rotation), -(float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //BEHIND
                Dir.X = (float)Math.Sin(rotation);
                // This equals the negation of direction, which points straight behind the unit.
                Dir.Y = -(float)Math.Cos(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Cos(rotation), (float)Math.Sin(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));
            }
            else if (name == "Sol")
            {
                //Right
                Vector2 Dir = Vector2.Zero;
                Dir.X = (float)Math.Cos(rotation);
                Dir.Y = (float)Math.Sin(rotation);

                float extraShotRotation = TurnToFace(rotation, new Vector2((float)Math.Sin(rotation), (float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //LEFT
                Dir.X = -(float)Math.Cos(rotation);
                Dir.Y = -(float)Math.Sin(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Sin(rotation), -(float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //BEHIND
                Dir.X = (float)Math.Sin(rotation);
                Dir.Y = -(float)Math.Cos(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Cos(rotation), (float)Math.Sin(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));


                //DIAGONALS!
                //RIGHT DIAGONAL
                float rota = rotation + (.785398f);
                // 0.785398 is pi/4. The result is wrapped once so it stays below 2pi, and the
                // heading uses the same (-sin, cos) form as direction.
                if (rota > (float)Math.PI * 2) rota -= (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));

                //L
                rota = rotation - (.785398f);
                if (rota < 0) rota += (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));

                // 2.35619 is 3pi/4, so these two shots go out at ±135 degrees. With the ±45-degree
                // pair and the four shots above, Sol fires eight in all.
                rota = rotation + (2.35619f);
                if (rota > (float)Math.PI * 2) rota -= (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));
                //L
                rota = rotation - (2.35619f);
                if (rota < 0) rota += (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, range, damage+winterDamageBonus+autumnDamageBonus,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));
            }
        }
        /// <summary>
        /// The possessed shot uses possessedRange and possessedDamage without aura bonuses, and it
        /// always plays the projectile sound whatever the attack type.
        /// </summary>
        public void ShootPossessedProjectile(List<Projectile> proj)
        {
            // Attacking is also set here, so Draw shows the attack sheet from the very frame of
            // the shot.
            PlayProjectileSound();
            attacking = true;
            // PossessedAttackCooledDown stays false until Update brings this timer back to
            // possessedAttackSpeed.
            possessedAttackTimer = 0;

            proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                  new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, direction, this, rotation));

            // Range-type units add two shots at ±45 degrees from the facing, so they fire three in
            // a fan.
            if (attackType == AttackType.Range)
            {
                //Right
                Vector2 Dir = Vector2.Zero;
                Dir.X = (float)Math.Cos(rotation);
                Dir.Y = (float)Math.Sin(rotation);


                float rota = rotation + (.785398f);
                if (rota > (float)Math.PI * 2) rota -= (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                     new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));

                //L
                rota = rotation - (.785398f);
                if (rota < 0) rota += (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));
            }

            // These shots match the ones in ShootProjectile but use the possessed range and
            // damage.
            if (name == "Sensei")
            {
                //Right
                Vector2 Dir = Vector2.Zero;
                Dir.X = (float)Math.Cos(rotation);
                Dir.Y = (float)Math.Sin(rotation);

                float extraShotRotation = TurnToFace(rotation, new Vector2((float)Math.Sin(rotation), (float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //LEFT
                Dir.X = -(float)Math.Cos(rotation);
                Dir.Y = -(float)Math.Sin(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Sin(rotation), -(float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //BEHIND
                Dir.X = (float)Math.Sin(rotation);
                Dir.Y = -(float)Math.Cos(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Cos(rotation), (float)Math.Sin(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));
            }
            else if (name == "Sol")
            {
                //Right
                Vector2 Dir = Vector2.Zero;
                Dir.X = (float)Math.Cos(rotation);
                Dir.Y = (float)Math.Sin(rotation);

                float extraShotRotation = TurnToFace(rotation, new Vector2((float)Math.Sin(rotation), (float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //LEFT
                Dir.X = -(float)Math.Cos(rotation);
                Dir.Y = -(float)Math.Sin(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Sin(rotation), -(float)Math.Cos(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));

                //BEHIND
                Dir.X = (float)Math.Sin(rotation);
                Dir.Y = -(float)Math.Cos(rotation);
                extraShotRotation = TurnToFace(rotation, new Vector2(-(float)Math.Cos(rotation), (float)Math.Sin(rotation)), 100);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, extraShotRotation));


                //DIAGONALS!
                //RIGHT DIAGONAL
                float rota = rotation + (.785398f);
                if (rota > (float)Math.PI * 2) rota -= (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));

                //L
                rota = rotation - (.785398f);
                if (rota < 0) rota += (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));

                rota = rotation + (2.35619f);
                if (rota > (float)Math.PI * 2) rota -= (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));
                //L
                rota = rotation - (2.35619f);
                if (rota < 0) rota += (float)Math.PI * 2;

                Dir.X = -(float)Math.Sin(rota);
                Dir.Y = (float)Math.Cos(rota);
                proj.Add(new Projectile(game, projectileSprite, projectileSpeed, possessedRange, possessedDamage,
                    new Vector2(Me().Center.X, Me().Center.Y), owner.ID(), projectileColor, Dir, this, rota));
            }
        }
        /// <summary>
        /// Update caps attackTimer at attackSpeed, so in practice this becomes true when the two
        /// are equal.
        /// </summary>
        public bool AttackCooledDown()
        {
            // An attackSpeed of 0 or less makes this true every frame.
            if (attackTimer >= attackSpeed)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Update caps the timer only while Possessed, but outside that state it only grows, so
        /// this also stays true.
        /// </summary>
        public bool PossessedAttackCooledDown()
        {
            if (possessedAttackTimer >= possessedAttackSpeed)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Done in Unit method to make sure multiple sounds are being
        /// played at the same time, who cares about diminishing yourself ears
        /// </summary>
        private void PlayDeathSound()
        {

            // The shared static flag mutes every unit at once.
            if (soundEffects)
            {
                // A new Random is made per call, and its default seed comes from the clock, so
                // calls close together can draw the same sound.
                Random random = new Random();
                // The upper bound of Next is exclusive, so this returns 0 or 1.
                int soundIndex = random.Next(0, 2);
                if (soundIndex == 0)
                { death1.Play(); }
                else if (soundIndex == 1)
                { death2.Play(); }
            }
        }
        /// <summary>
        /// Unlike the other sounds, spawn is a per-unit field, so each unit plays its own clip.
        /// </summary>
        protected void PlaySpawnSound()
        {
            // Nothing else in this class calls this; it is left to derived types.
            if (soundEffects)
                spawn.Play();
        }
        private void PlayProjectileSound()
        {
            if (soundEffects)
            {

                Random random = new Random();
                // Returns 0, 1 or 2, one for each projectile clip.
                int soundIndex = random.Next(0, 3);
                if (soundIndex == 0)
                { proj1.Play(); }
                else if (soundIndex == 1)
                { proj2.Play(); }
                else if (soundIndex == 2)
                { proj3.Play(); }
            }
        }
        private void PlayMeleeSound()
        {
            if (soundEffects)
            {
                Random random = new Random();
                // Returns 0 to 3, one for each melee clip.
                int soundIndex = random.Next(0, 4);
                if (soundIndex == 0)
                { melee1.Play(); }
                else if (soundIndex == 1)
                { melee2.Play(); }
                else if (soundIndex == 2)
                { melee3.Play(); }
                else if (soundIndex == 3)
                { melee4.Play(); }
            }
        }

        /// <summary>
        /// Flips the static flag, so one call mutes or unmutes every unit.
        /// </summary>
        public static void ToggleSound()
        {
            soundEffects = !soundEffects;
        }

        /// <summary>
        /// The static clips are shared by all units and must be assigned before any sound plays
        /// while soundEffects is on, since Play is called on them directly.
        /// </summary>
        public static SoundEffect death1;
        public static SoundEffect death2;
        public static SoundEffect proj1;
        public static SoundEffect proj2;
        public static SoundEffect proj3;
        public static SoundEffect melee1;
        public static SoundEffect melee2;
        public static SoundEffect melee3;
        public static SoundEffect melee4;

        /// <summary>
        /// Must be set before PlaySpawnSound runs while sound is on.
        /// </summary>
        protected SoundEffect spawn;

        /// <summary>
        /// Starts on, so sounds play until ToggleSound is first called.
        /// </summary>
        private static bool soundEffects = true;

        ///*******************************************
        ///Essentials
        ///*******************************************



        public void TakeDamage(int Damage)
        {


            // No lower limit is checked on Damage. Hp is clamped to 0 and the unit enters Dying,
            // and Update turns it Dead after one second. A dying or dead unit takes no more.
            if (state == State.Dying || state == State.Dead)
                return;
            // A negative Damage raises hp, and nothing here caps it at maxHp.
            hp -= Damage;

            // Zero and below both count as a kill, so overkill is not recorded.
            if (hp <= 0)
            {
                hp = 0;
                // From here on Draw shows the death sheet and hides the health bar, and the stance
                // AI stops running.
                state = State.Dying;

                // The kill is credited to the owner's enemy, if there is one.
                if (owner.Enemy != null)
                    owner.Enemy.unitsSlain++;



            }
        }
    }
}
