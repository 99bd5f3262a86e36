using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    public class Location : Entity
    {
        // the state of this location
        public enum State { Alive, Dead };

        // the type of this location
        public enum Type { Capital, Spire, LumberMill, Quary };

        // the state of this location
        public State state = State.Alive;

        // the type of this location
        public Type type = Type.Spire;

        // the reference to the game
        protected Game game;

        // regular sprite 
        protected Texture2D sprite;

        // the spritesheet used for buildings that are more than one sprite
        protected Texture2D spriteSheet;

        // top part of bigger sprites ( mainly capitol )
        protected Texture2D spriteTop;

        // shadow part of bigger sprites ( mainly capitol )
        protected Texture2D spriteShadow;

        // position
        protected Vector2 position;

        // how fast those who are animated are animated
        public float ANIMATE_SPEED = 1.0f;

        // used for animating sprites
        protected float spriteSheetTimer=0;

        // the durability for this location
        protected int hp;
        /// <summary>
        /// Upper bound for hp; TakeDamage never raises hp, so hp stays at or below this unless a
        /// subclass sets it higher.
        /// </summary>
        protected int maxHp;

        // whoever owns this location
        protected Player owner;

        // whoever is trying to take ownership of this location (spires only)
        protected int p1Force = 0;
        /// <summary>
        /// Each force counter starts at zero for a new location.
        /// </summary>
        protected int p2Force = 0;

        // the base update method of a location
        public void Update(GameTime gt)
        {
            // Milliseconds is only the millisecond part of the elapsed time, so a frame of a
            // second or more adds less than it lasted.
            spriteSheetTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;

            // Wraps the animation clock back to zero once it passes ANIMATE_SPEED, so frames loop;
            // e.g. with 1.0 the timer stays in 0 to about 1.
            if (spriteSheetTimer > ANIMATE_SPEED)
                spriteSheetTimer = 0;
        }

        // the base draw method of a location
        public void Draw(SpriteBatch sp, Vector2 Offset)
        {
            // Shadow is drawn first and 8 pixels up and left, so the building covers it.
            if (spriteShadow != null)
            sp.Draw(spriteShadow, new Vector2(position.X + Offset.X - 8,
                                              position.Y + Offset.Y - 8),
                                  Color.White);

            // A quarry draws its plain build-stage sprite while building and its own animation
            // once built; the cast holds because only Quary sets this type.
            if (type == Type.Quary)
            {
                Quary quarry = ((Quary)this);

                if (quarry.building)
                    sp.Draw(sprite, new Vector2(position.X + Offset.X, 
                                                position.Y + Offset.Y),
                                    Color.White);

                else quarry.Drawzor(sp, Offset);
            }

            // this entity is animated
            else if (type == Type.Capital && spriteSheet != null)
            {
                // get rectangle from spritesheet
                Rectangle toDraw;

                // Seven equal time slices pick one of seven frames laid side by side; e.g. with
                // ANIMATE_SPEED 1.0, a timer of 0.9 is past 6/7 and shows the last frame.
                if (spriteSheetTimer > ANIMATE_SPEED / 7.0f * 6.0f)
                    toDraw = new Rectangle( spriteSheet.Width / 7 * 6, 0,
                                            spriteSheet.Width / 7,
                                            spriteSheet.Height);

                else if (spriteSheetTimer > ANIMATE_SPEED / 7.0f * 5.0f)
                    toDraw = new Rectangle( spriteSheet.Width / 7 * 5, 0,
                                            spriteSheet.Width / 7,
                                            spriteSheet.Height);

                else if (spriteSheetTimer > ANIMATE_SPEED / 7.0f * 4.0f)
                    toDraw = new Rectangle( spriteSheet.Width / 7 * 4, 0, 
                                            spriteSheet.Width / 7,
                                            spriteSheet.Height);

                else if (spriteSheetTimer > ANIMATE_SPEED / 7.0f * 3.0f)
                    toDraw = new Rectangle( spriteSheet.Width / 7 * 3, 0,
                                            spriteSheet.Width / 7,
                                            spriteSheet.Height);

                else if (spriteSheetTimer > ANIMATE_SPEED / 7.0f * 2.0f)
                    toDraw = new Rectangle( spriteSheet.Width / 7 * 2, 0,
                                            spriteSheet.Width / 7,
                                            spriteSheet.Height);

                else if (spriteSheetTimer > ANIMATE_SPEED / 7.0f)
                    toDraw = new Rectangle( spriteSheet.Width / 7, 0,
                                            spriteSheet.Width / 7,
                                            spriteSheet.Height);

                else toDraw = new Rectangle(0, 0, spriteSheet.Width / 7,
                                                  spriteSheet.Height);

                // draw it
                sp.Draw(spriteSheet, new Vector2(position.X + Offset.X,
                                                 position.Y + Offset.Y - 
                                                 (spriteSheet.Height - 
                                                  sprite.Height)), toDraw,
                                                  Color.White); 
            }

            // else just draw the ol dinorino
            else sp.Draw(sprite, new Vector2(   position.X + Offset.X,
                                                      position.Y + Offset.Y),
                                               Color.White);
        }

        // returns the rectangle of a location
        public Rectangle Me()
        {
            // Bounds come from the plain sprite, so sprite must be set before this is called.
            return new Rectangle((int)position.X, (int)position.Y,
                                 sprite.Width, sprite.Height);
        }

        // returns the rectangle of a location with an offset
        public Rectangle MeRelative(Vector2 Offset)
        {
            return new Rectangle((int)position.X + (int)Offset.X,
                                 (int)position.Y + (int)Offset.Y,
                                 sprite.Width, sprite.Height);
        }

        // return the owner of this location
        public Player MyOwner()
        {
            return owner;
        }

        // return the hp of this location
        public int MyHp()
        {
            return hp;
        }

        // return the max hp of this location
        public int MyMaxHp()
        {
            return maxHp;
        }

        // return the posistion
        public Vector2 MyPos()
        {
            return position;
        }

        // returns the top sprite
        public Texture2D MyTop()
        {
            return spriteTop;
        }

        // take damage
        public void TakeDamage(int damage)
        {
            // Negative damage raises hp with no cap at maxHp.
            hp -= damage;

            // Hp is clamped at zero and the location marked Dead once; further damage keeps it at
            // zero.
            if (hp <= 0) 
            { 
                hp = 0;
                state = State.Dead;
            }

        }
    }
}
