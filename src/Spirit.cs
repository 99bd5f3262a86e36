/*
 * Moves and draws a player's on-screen cursor sprite, chosen by the owner's race, in screen
 * coordinates of a 1024-by-576 view. Update reads the owner's left thumbstick each frame. When the
 * sprite reaches a margin near a view edge, it is held there and the owner's view is shifted
 * through OffsetPlayer instead. If the owner reports being at that map limit, the sprite may go on
 * to the view edge, and in two-player mode the right-hand limits use half the width. Draw shows
 * the sprite to its owner with a stepped shrink or grow while the owner is possessing;
 * DrawEnemySpirit repeats that for another player's view by translating through both offsets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace Four_Corners
{
    public class Spirit
    {
        Game game;
        Texture2D sprite;
        Vector2 position;
        public enum State { Active, Inactive };

        Player owner;
        public State state;
        /// <summary>
        /// Selects the full-width limits (one player) or half-width limits (two players) for
        /// horizontal checks in Update.
        /// </summary>
        bool OnePlayer;

        public Spirit(Game g, Player Owner, bool onePlayer)
        {
            game = g;
            // Starting screen position of the sprite's top-left corner.
            position = new Vector2(219, 359);
            owner = Owner;
            OnePlayer = onePlayer;
            state = State.Active;
            LoadContent();
        }
        public void LoadContent()
        {
            // If the owner's race matches none of these four, sprite stays null.
            if(owner.race == Player.Race.Winter)
                sprite = game.Content.Load<Texture2D>("Spirits/WinterSpirit");
            else if (owner.race == Player.Race.Autumn)
                sprite = game.Content.Load<Texture2D>("Spirits/AutumnSpirit");
            else if (owner.race == Player.Race.Spring)
                sprite = game.Content.Load<Texture2D>("Spirits/SpringSpirit");
            else if (owner.race == Player.Race.Summer)
                sprite = game.Content.Load<Texture2D>("Spirits/SummerSpirit");
        }

        public void Update()
        {
            // Update spirit location
            if (state == State.Active && owner.state == Player.State.Alive && owner.ID() != Player.Controller.Computer)
            {
                // Only an active spirit of a living, non-computer owner moves. Stick X is positive
                // to the right while screen Y grows downward, so Y subtracts the stick value; full
                // deflection moves 10 pixels per frame on each axis.
                position.X = position.X + (GamePad.GetState((PlayerIndex)owner.GetControllerIndex()).ThumbSticks.Left.X) * 10;
                position.Y = position.Y - (GamePad.GetState((PlayerIndex)owner.GetControllerIndex()).ThumbSticks.Left.Y) * 10;

                // two player offsets
                if (!OnePlayer)
                {
                    // Check bounds
                    if (position.X >= 1024 * 0.4f - sprite.Width && !owner.IsMaxEast())
                    {
                        // The two-player right scroll margin is 409.6 minus the sprite width. The
                        // spirit is set just inside that margin, and the owner's offset moves 10
                        // pixels left, so the view scrolls instead of the spirit.
                        position.X = 1024 * 0.4f - sprite.Width-1;
                        // Scrolling happens only while the owner is not at the map's east limit.
                        // At the limit the spirit may continue up to the half-screen border, 512
                        // minus the sprite width.
                        owner.OffsetPlayer(new Vector2(-10, 0));
                    }
                    else if (position.X >= 1024 * 0.4f - sprite.Width && owner.IsMaxEast())
                    {
                        // Then check the view border
                        if (position.X > 1024 / 2 - sprite.Width)
                            position.X = 512 - sprite.Width - 1;
                    }

                    else if (position.X <= 1024 * 0.1f && !owner.IsMaxWest())
                    {
                        // The left margin is 102.4 pixels in both modes; here the owner's offset
                        // shifts 10 pixels right to scroll the other way.
                        position.X = 1024 * 0.1f + 1;
                        owner.OffsetPlayer(new Vector2(10, 0));
                    }
                    else if (position.X <= 1024 * 0.1f && owner.IsMaxWest())
                    {
                        // Then check the view border
                        if (position.X < 0)
                            position.X = 0 + 1;
                    }
                }
                // one player offsets
                else
                {
                    // Check bounds
                    if (position.X >= 1024 * 0.9f - sprite.Width && !owner.IsMaxEast())
                    {
                        // One-player right margin: with a 64-pixel-wide sprite, any X past 857.6
                        // is set to 856.6 and the view scrolls 10 pixels.
                        position.X = 1024 * 0.9f - sprite.Width-1;
                        owner.OffsetPlayer(new Vector2(-10, 0));
                    }
                    else if (position.X >= 1024 * 0.9f - sprite.Width && owner.IsMaxEast())
                    {
                        // Then check the view border
                        if (position.X > 1024 - sprite.Width)
                            position.X = 1024 - sprite.Width-1;
                    }
                    else if (position.X <= 1024 * 0.1f && !owner.IsMaxWest())
                    {
                        position.X = 1024 * 0.1f + 1;
                        owner.OffsetPlayer(new Vector2(10, 0));
                    }
                    else if (position.X <= 1024 * 0.1f && owner.IsMaxWest())
                    {
                        // Then check the view border
                        if (position.X < 0)
                            position.X = 0 + 1;
                    }
                }                       
                    
                // Check Y boundss
                if (position.Y >= 576 * 0.9f - sprite.Height && !owner.IsMaxSouth())
                {
                    // The Y checks run after the X chain and independently of it, so a diagonal
                    // push can scroll both axes in one frame. The bottom margin is 518.4 minus the
                    // sprite height.
                    position.Y = 576 * 0.9f - sprite.Height-1;
                    owner.OffsetPlayer(new Vector2(0, -10));
                }
                else if (position.Y >= 576 * 0.9f - sprite.Height && owner.IsMaxSouth())
                {
                    // Then check the view border
                    if (position.Y > 576 - sprite.Height)
                        position.Y = 576 - sprite.Height-1;
                }

                else if (position.Y <= 132.6f && !owner.IsMaxNorth())
                {
                    // The top scroll margin is a fixed 132.6 pixels. Once the owner is at the
                    // north limit, the spirit may rise to 76, the first row below the 75-pixel
                    // strip at the top.
                    position.Y = 132.6f + 1;
                    owner.OffsetPlayer(new Vector2(0, 10));
                }
                else if (position.Y <= 132.6f && owner.IsMaxNorth())
                {
                    // Then check the view border
                    if (position.Y < 0 + 75)// for the nexus health bars
                        position.Y = 0 + 75 + 1;
                }    
            }
        }
        public void Draw(SpriteBatch sp)
        {
            // Only Alive and Possessing owners get a sprite drawn; any other state draws nothing.
            if (owner.state == Player.State.Alive)
                sp.Draw(sprite, position, Color.White);
            else if(owner.state == Player.State.Possessing)
            {
                // Each tier insets the rectangle by k pixels on the left and top and shrinks it by
                // about 2k, so the sprite collapses around its centre; below 0.2, the full-size
                // rectangle stays. For possessTimer 0.65, the 0.6 tier gives an inset of 17 and a
                // size 35 pixels smaller.
                Rectangle temp = new Rectangle((int)position.X, (int)position.Y, sprite.Width, sprite.Height);
                if (owner.possessTimer >= .9)
                    temp = new Rectangle((int)position.X + 25, (int)position.Y + 25, sprite.Width - 50, sprite.Height - 50);
                else if (owner.possessTimer >= .8)
                    temp = new Rectangle((int)position.X + 22, (int)position.Y + 22, sprite.Width - 45, sprite.Height - 45);
                else if (owner.possessTimer >= .7)
                    temp = new Rectangle((int)position.X + 20, (int)position.Y + 20, sprite.Width - 40, sprite.Height - 40);
                else if (owner.possessTimer >= .6)
                    temp = new Rectangle((int)position.X + 17, (int)position.Y + 17, sprite.Width - 35, sprite.Height - 35);
                else if (owner.possessTimer >= .5)
                    temp = new Rectangle((int)position.X + 15, (int)position.Y + 15, sprite.Width - 30, sprite.Height - 30);
                else if (owner.possessTimer >= .4)
                    temp = new Rectangle((int)position.X + 12, (int)position.Y + 12, sprite.Width - 25, sprite.Height - 25);
                else if (owner.possessTimer >= .3)
                    temp = new Rectangle((int)position.X + 10, (int)position.Y + 10, sprite.Width - 20, sprite.Height - 20);
                else if (owner.possessTimer >= .2)
                    temp = new Rectangle((int)position.X + 5, (int)position.Y + 5, sprite.Width - 10, sprite.Height - 10);

                // At a possessTimer of 1 or more, the sprite is not drawn.
                if(owner.possessTimer < 1f)
                sp.Draw(sprite, temp , Color.White);


                // This table runs the other way: a higher unpossessTimer gives a smaller inset and
                // a larger sprite. Below 0.2 no tier matches, and temp keeps the rectangle chosen
                // from possessTimer above. Both draws can happen in the same frame.
                if (owner.unpossessing)
                {
                    if (owner.unpossessTimer >= .9)
                        temp = new Rectangle((int)position.X + 5, (int)position.Y + 5, sprite.Width - 10, sprite.Height - 10);
                    else if (owner.unpossessTimer >= .8)
                        temp = new Rectangle((int)position.X + 10, (int)position.Y + 10, sprite.Width - 20, sprite.Height - 20);
                    else if (owner.unpossessTimer >= .7)
                        temp = new Rectangle((int)position.X + 12, (int)position.Y + 12, sprite.Width - 25, sprite.Height - 25);
                    else if (owner.unpossessTimer >= .6)
                        temp = new Rectangle((int)position.X + 15, (int)position.Y + 15, sprite.Width - 30, sprite.Height - 30);
                    else if (owner.unpossessTimer >= .5)
                        temp = new Rectangle((int)position.X + 17, (int)position.Y + 17, sprite.Width - 35, sprite.Height - 35);
                    else if (owner.unpossessTimer >= .4)
                        temp = new Rectangle((int)position.X + 20, (int)position.Y + 20, sprite.Width - 40, sprite.Height - 40);
                    else if (owner.unpossessTimer >= .3)
                        temp = new Rectangle((int)position.X + 22, (int)position.Y + 22, sprite.Width - 45, sprite.Height - 45);
                    else if (owner.unpossessTimer >= .2)
                        temp = new Rectangle((int)position.X + 25, (int)position.Y + 25, sprite.Width - 50, sprite.Height - 50);

                    if (owner.unpossessTimer < 1f)
                        sp.Draw(sprite, temp, Color.White);
                }
            }            
        }
        public void DrawEnemySpirit(SpriteBatch sp, Vector2 Offset)
        {
            // Translates the spirit into the viewer's screen by adding Offset and subtracting the
            // owner's offset. With position.X 300, Offset.X 50 and owner offset 120, it is drawn
            // at X 230.
            if (owner.state == Player.State.Alive)
                sp.Draw(sprite, new Vector2(position.X + Offset.X - owner.MyOffset().X,  position.Y + Offset.Y - owner.MyOffset().Y),Color.White);
            else if (owner.state == Player.State.Possessing)
            {
                // Uses the same tiers as Draw, with each term truncated to int separately before
                // the translation is summed.
                Rectangle temp = new Rectangle((int)position.X + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width, sprite.Height);
                if (owner.possessTimer >= .9)
                    temp = new Rectangle((int)position.X + 25 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 25 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 50, sprite.Height - 50);
                else if (owner.possessTimer >= .8)
                    temp = new Rectangle((int)position.X + 22 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 22 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 45, sprite.Height - 45);
                else if (owner.possessTimer >= .7)
                    temp = new Rectangle((int)position.X + 20 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 20 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 40, sprite.Height - 40);
                else if (owner.possessTimer >= .6)
                    temp = new Rectangle((int)position.X + 17 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 17 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 35, sprite.Height - 35);
                else if (owner.possessTimer >= .5)
                    temp = new Rectangle((int)position.X + 15 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 15 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 30, sprite.Height - 30);
                else if (owner.possessTimer >= .4)
                    temp = new Rectangle((int)position.X + 12 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 12 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 25, sprite.Height - 25);
                else if (owner.possessTimer >= .3)
                    temp = new Rectangle((int)position.X + 10 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 10 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 20, sprite.Height - 20);
                else if (owner.possessTimer >= .2)
                    temp = new Rectangle((int)position.X + 5 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 5 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 10, sprite.Height - 10);

                if (owner.possessTimer < 1f)
                    sp.Draw(sprite, temp, Color.White);

                if (owner.unpossessing)
                {
                    if (owner.unpossessTimer >= .9)
                        temp = new Rectangle((int)position.X + 5 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 5 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 10, sprite.Height - 10);
                    else if (owner.unpossessTimer >= .8)
                        temp = new Rectangle((int)position.X + 10 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 10 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 20, sprite.Height - 20);
                    else if (owner.unpossessTimer >= .7)
                        temp = new Rectangle((int)position.X + 12 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 12 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 25, sprite.Height - 25);
                    else if (owner.unpossessTimer >= .6)
                        temp = new Rectangle((int)position.X + 15 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 15 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 30, sprite.Height - 30);
                    else if (owner.unpossessTimer >= .5)
                        temp = new Rectangle((int)position.X + 17 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 17 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 35, sprite.Height - 35);
                    else if (owner.unpossessTimer >= .4)
                        temp = new Rectangle((int)position.X + 20 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 20 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 40, sprite.Height - 40);
                    else if (owner.unpossessTimer >= .3)
                        temp = new Rectangle((int)position.X + 22 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 22 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 45, sprite.Height - 45);
                    else if (owner.unpossessTimer >= .2)
                        temp = new Rectangle((int)position.X + 25 + (int)Offset.X - (int)owner.MyOffset().X, (int)position.Y + 25 + (int)Offset.Y - (int)owner.MyOffset().Y, sprite.Width - 50, sprite.Height - 50);

                    if (owner.unpossessTimer < 1f)
                        sp.Draw(sprite, temp, Color.White);
                }
            }
        }
        /// <summary>
        /// Returns the top-left corner in screen coordinates, not the centre.
        /// </summary>
        public Vector2 MyPosition()
        {
            return position;
        }
        public Rectangle MyCenter()
        {
            // A 1-by-1 rectangle at the sprite's centre, usable as a point in Rectangle
            // intersection tests.
            return new Rectangle((int)position.X + sprite.Width / 2, (int)position.Y + sprite.Height / 2, 1, 1);
        }
        public void Teleport(Vector2 Where)
        {
            // Centres the sprite on Where, the inverse of MyCenter apart from integer truncation.
            // No bounds check or scrolling is applied here.
            position.X = Where.X - sprite.Width / 2;
            position.Y = Where.Y - sprite.Height / 2;
        }
    }
}
