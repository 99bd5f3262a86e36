using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    //Projectiles are created by units when attacking
    //They are deleted when they reach the end of their range
    //Most units have a unique projectile type, very few share
    public class Projectile
    {
        private Game game;
        private Texture2D sprite;
        private float speed;
        private Vector2 position;
        private Vector2 source;
        private float range;
        private int damage;
        private Color colour;
        private Player.Controller id;
        private Vector2 direction;
        private float rotation;
        public Unit sourceUnit;
        public bool dead = false;

        //There is a very basic constructor for projectiles that is called by the unit classes
        //It doesn't have many extra methods because all of the collision detection code is in all the entity classes
        //Most of these are self-explanatory in the method signature
        public Projectile(Game g, Texture2D Sprite, float Speed, float Range, int Damage, Vector2 Source, Player.Controller owner, Color c, Vector2 Direction, Unit SourceUnit, float Rotation)
        {
            game = g;
            sprite = Sprite;
            speed = Speed;
            range = Range;
            damage = Damage;
            // The stored position is the sprite's top-left corner, centered on Source. Source
            // itself is kept unchanged as the origin for the range check.
            position.X = Source.X - sprite.Width / 2;
            position.Y = Source.Y - sprite.Height / 2;
            source = Source;
            id = owner;
            colour = c;
            direction = Direction;
            sourceUnit = SourceUnit;
            rotation = Rotation;
        }

        //Moves the projectile and checks to see if it needs to be deleted
        public void Update()
        {
            if (!ReachedEndOfRange())
            {
                // Direction is scaled by speed each update, so a unit-length direction gives speed
                // pixels per frame.
                position += (direction * speed);
            }
            else Die();
        }

        //Draws the projectile using the rotation from its source unit
        public void Draw(SpriteBatch sp, Vector2 Offset)
        {
            // Drawing uses the sprite's center as the origin while position is the top-left
            // corner, so the image is drawn at the center, over the collision box.
            Vector2 pos = new Vector2(position.X + Offset.X + sprite.Width / 2, position.Y + Offset.Y + sprite.Height / 2);
            sp.Draw(sprite, pos, null, colour, rotation,
                new Vector2(sprite.Width / 2, sprite.Height / 2),
                1f, SpriteEffects.None, 0
            );
        }

        //Getters for variables
        public int MyDamage()
        {
            return damage;
        }

        public Player.Controller ID()
        {
            return id;
        }

        //Returns the bounding rectangle of the projectile
        public Rectangle Me()
        {
            Rectangle rect = new Rectangle((int)position.X, (int)position.Y, sprite.Width, sprite.Height);
            // The hit box is a fixed 6x6 square at the sprite's center, whatever the sprite's
            // size.
            return new Rectangle(rect.Center.X - 3, rect.Center.Y - 3, 6, 6);
        }

        //Same as above but relative to the backgrounded map
        //This represents the actual output on the screen, and is used for drawing and collision computing
        //Both Me() and MeRelative() exist for the workarounds used
        public Rectangle MeRelative(Vector2 Offset)
        {
            Rectangle rect = new Rectangle((int)(position.X + Offset.X), (int)(position.Y + Offset.Y), sprite.Width, sprite.Height);
            return new Rectangle(rect.Center.X - 3, rect.Center.Y - 3, 6, 6);
        }

        //Called on the update loop
        //Checks to see the total distance this particular projectile has travelled compared to its maximum range
        //Is relatively accurate
        public bool ReachedEndOfRange()
        {
            // The distance is measured from the source to the hit box's top-left corner, not its
            // center. For example, with a 20x20 sprite centered on the source, the start distance
            // is 3 on each axis, about 4.2.
            float deltaY = source.Y - Me().Y;
            float deltaX = source.X - Me().X;
            float distSquared = Math.Abs(deltaY*deltaY) + Math.Abs(deltaX*deltaX);
            // Squared values are compared to avoid a square root, with a slack of 5. For example,
            // a range of 110 ends the projectile once the squared distance reaches 12105.
            if (distSquared < (range * range) + 5) return false;
            else return true;
        }

        //Deletes the projectile in the update loop
        public void Die()
        {
            // Only a flag is set here; whatever holds the projectile is what removes it.
            dead = true;
        }
    
    }
}
