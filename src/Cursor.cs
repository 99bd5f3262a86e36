/*
 * Moves a sprite cursor on a 1024×576 screen with the left thumbstick of one gamepad, or of two
 * gamepads added together. When the cursor pushes into the outer 10% margin of the screen, it is
 * held at the margin and the map scroll (offset) moves by 10 pixels instead, until offset reaches
 * the edge of Bounds. After that, the cursor may move on toward the screen edge.
 * MyAbsoluteCenterPosition turns the screen position into a map position by subtracting offset.
 * LoadContent must set sprite before Update, MyCenter or Teleport, because all of them read its
 * size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Four_Corners;

namespace Four_Corners
{
    public class Cursor
    {

        private Texture2D sprite;
        private Vector2 position;
        private PlayerIndex index;
        private Rectangle Bounds;

        /// <summary>
        /// This is the optional second pad. When it is set, both sticks add their movement in the
        /// same update.
        /// </summary>
        private PlayerIndex? index2 = null;

        /// <summary>
        /// Map scroll amount. OffsetCursor keeps it at or below zero, down to (1024 − Bounds.Width,
        /// 576 − Bounds.Height).
        /// </summary>
        private Vector2 offset = Vector2.Zero;

        public Cursor(Game game, PlayerIndex i, Rectangle bounds)
        {
            Bounds = bounds;
            index = i;
            position = new Vector2(219, 359);

            LoadContent(game);
        }

        public Cursor(Game game, PlayerIndex i1, PlayerIndex i2, Rectangle bounds)
        {
            Bounds = bounds;
            index = i1;
            index2 = i2;
            position = new Vector2(219, 359);

            LoadContent(game);
        }

        public void LoadContent(Game game)
        {
            Random rand = new Random();
            // Random.Next excludes its upper bound, so the value is 1 to 4 and each case picks one
            // of four spirit sprites.
            switch (rand.Next(1, 5))
            {
                case 1:
                    sprite = game.Content.Load<Texture2D>("Spirits/WinterSpirit");
                    break;
                case 2:
                    sprite = game.Content.Load<Texture2D>("Spirits/AutumnSpirit");
                    break;
                case 3:
                    sprite = game.Content.Load<Texture2D>("Spirits/SpringSpirit");
                    break;
                case 4:
                    sprite = game.Content.Load<Texture2D>("Spirits/SummerSpirit");
                    break;
            }
        }
        public void Update()
        {

            // Stick deflection of -1 to 1 moves the cursor up to 10 pixels per update. Y is
            // subtracted because pushing the stick up is positive while screen Y grows downward.
            position.X += GamePad.GetState(index).ThumbSticks.Left.X * 10;
            position.Y -= GamePad.GetState(index).ThumbSticks.Left.Y * 10;

            if (index2.HasValue)
            {
                position.X += GamePad.GetState(index2.Value).ThumbSticks.Left.X * 10;
                position.Y -= GamePad.GetState(index2.Value).ThumbSticks.Left.Y * 10;
            }

            // The right scroll zone starts at 921.6 minus the sprite width. With a 32-pixel sprite
            // the cursor is held at 888.6 and the map shifts 10 pixels left instead.
            if (position.X >= ((1024f * .9f) - sprite.Width) && !IsMaxEast())
            {
                position.X = (1024f * .9f) - sprite.Width - 1;
                OffsetCursor(new Vector2(-10, 0));
            }
            else if (position.X >= ((1024f * .9f) - sprite.Width) && IsMaxEast())
            {
                // Once the map is fully scrolled east, the cursor may enter the margin but stays
                // one pixel short of the screen edge.
                if (position.X > 1024 - sprite.Width) position.X = 1024 - sprite.Width - 1;
            }

            else if (position.X <= (1024f * 0.1f) && !IsMaxWest())
            {
                // The left zone is at 102.4, so the cursor is held at 103.4 while the map scrolls
                // right.
                position.X = (1024f * 0.1f) + 1;
                OffsetCursor(new Vector2(10, 0));
            }

            else if (position.X <= (1024f * 0.1f) && IsMaxWest())
            {
                if (position.X < 0) position.X = 1;
            }



            // The bottom zone starts at 518.4 minus the sprite height and works the same way as
            // the right zone.
            if (position.Y >= ((576f * .9f) - sprite.Height) && !IsMaxSouth())
            {
                position.Y = (576f * .9f) - sprite.Height - 1;
                OffsetCursor(new Vector2(0, -10));
            }
            else if (position.Y >= ((576f * .9f) - sprite.Height) && IsMaxSouth())
            {
                if (position.Y > 576 - sprite.Height) position.Y = 576 - sprite.Height - 1;
            }

            else if (position.Y <= (576f * 0.1f) + 75 && !IsMaxNorth())
            {
                // The top zone adds 75 pixels to the 57.6 margin, so it triggers at 132.6 and
                // holds the cursor at 133.6.
                position.Y = (576f * 0.1f) + 76;
                OffsetCursor(new Vector2(0, 10));
            }

            else if (position.Y <= (576f * 0.1f) + 75 && IsMaxNorth())
            {
                // When the map is fully scrolled north, the cursor stays below the top 75-pixel
                // strip.
                if (position.Y < 75) position.Y = 76;
            }
        }

        public void Draw(SpriteBatch sp)
        {
            sp.Draw(sprite, position, Color.White);
        }

        public Vector2 MyPosition()
        {
            return position;
        }

        public Vector2 MyAbsoluteCenterPosition()
        {
            // Offset is never positive, so subtracting it adds the scroll distance. For example, a
            // screen X of 500 with offset.X of -200 gives a map X of 700.
            return new Vector2(MyCenter().X - offset.X, MyCenter().Y - offset.Y);
        }

        public Rectangle MyCenter()
        {
            // This is a 1×1 rectangle at the sprite's center, with the position truncated to whole
            // pixels.
            return new Rectangle((int)position.X + sprite.Width / 2, (int)position.Y + sprite.Height / 2, 1, 1);
        }

        public void Teleport(Vector2 Where)
        {
            // Centers the sprite on Where in screen coordinates and leaves offset unchanged.
            position.X = Where.X - sprite.Width / 2;
            position.Y = Where.Y - sprite.Height / 2;
        }

        public Vector2 Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public void OffsetCursor(Vector2 move)
        {

            offset.X += move.X;
            offset.Y += move.Y;

            // For example, if Bounds.Width is 2048, offset.X is clamped to between -1024 and 0.
            if (offset.X >= 0) offset.X = 0;
            else if (offset.X <= -Bounds.Width + 1024) offset.X = -Bounds.Width + 1024;

            if (offset.Y >= 0) offset.Y = 0;
            else if (offset.Y <= -Bounds.Height + 576) offset.Y = -Bounds.Height + 576;
        }

        public bool IsMaxWest()
        {
            if (offset.X == 0) return true;
            else return false;
        }

        public bool IsMaxEast()
        {
            // Exact float equality holds because OffsetCursor snaps offset to exactly this bound.
            // A value assigned through the Offset setter is not snapped.
            if (offset.X == (-Bounds.Width + 1024)) return true;
            else return false;
        }

        public bool IsMaxNorth()
        {
            if (offset.Y == 0) return true;
            else return false;
        }

        public bool IsMaxSouth()
        {
            if (offset.Y == -Bounds.Height + 576) return true;
            else return false;
        }

        public PlayerIndex Index { get { return index; } }
    }
}
