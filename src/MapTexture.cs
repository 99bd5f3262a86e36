/*
 * Loads and draws a level's background as a 3 by 3 grid of textures. The constructor allocates the
 * grid and calls LoadContent, which picks nine assets for levels 1 to 5; any other level leaves
 * every cell null. Draw lays the tiles edge to edge from (0, 75) plus a caller's offset, using the
 * position field as a moving cursor and resetting it afterwards. MyBounds reports the same area
 * without the offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    //This class holds the 3X3 grid of background sprites that make up the map
    public class MapTexture
    {
        /// <summary>
        /// Holds the grid's top-left corner at (0, 75) between calls, and serves as a moving cursor
        /// only while Draw runs.
        /// </summary>
        private Vector2 position;
        /// <summary>
        /// The first index is the row and the second is the column.
        /// </summary>
        private Texture2D[,] map;
        private Game game;

        //Basic constructor and loadcontent methods for the class
        public MapTexture(Game g, int level)
        {
            game = g;
            map = new Texture2D[3, 3];
            LoadContent(level);
        }

        public void LoadContent(int level)
        {
            //Loads the appropriate sprites depending on which level is being played
            if (level == 1)
            {
                // The suffix letters a to i fill the grid row by row, so a, b and c form the top
                // row.
                map[0, 0] = game.Content.Load<Texture2D>("Maps/Map1/Level1a");
                map[0, 1] = game.Content.Load<Texture2D>("Maps/Map1/Level1b");
                map[0, 2] = game.Content.Load<Texture2D>("Maps/Map1/Level1c");
                map[1, 0] = game.Content.Load<Texture2D>("Maps/Map1/Level1d");
                map[1, 1] = game.Content.Load<Texture2D>("Maps/Map1/Level1e");
                map[1, 2] = game.Content.Load<Texture2D>("Maps/Map1/Level1f");
                map[2, 0] = game.Content.Load<Texture2D>("Maps/Map1/Level1g");
                map[2, 1] = game.Content.Load<Texture2D>("Maps/Map1/Level1h");
                map[2, 2] = game.Content.Load<Texture2D>("Maps/Map1/Level1i");
            }
            else if (level == 2)
            {
                map[0, 0] = game.Content.Load<Texture2D>("Maps/Map2/Level2a");
                map[0, 1] = game.Content.Load<Texture2D>("Maps/Map2/Level2b");
                map[0, 2] = game.Content.Load<Texture2D>("Maps/Map2/Level2c");
                map[1, 0] = game.Content.Load<Texture2D>("Maps/Map2/Level2d");
                map[1, 1] = game.Content.Load<Texture2D>("Maps/Map2/Level2e");
                map[1, 2] = game.Content.Load<Texture2D>("Maps/Map2/Level2f");
                map[2, 0] = game.Content.Load<Texture2D>("Maps/Map2/Level2g");
                map[2, 1] = game.Content.Load<Texture2D>("Maps/Map2/Level2h");
                map[2, 2] = game.Content.Load<Texture2D>("Maps/Map2/Level2i");
            }
            else if (level == 3)
            {
                map[0, 0] = game.Content.Load<Texture2D>("Maps/Map3/Level3a");
                map[0, 1] = game.Content.Load<Texture2D>("Maps/Map3/Level3b");
                map[0, 2] = game.Content.Load<Texture2D>("Maps/Map3/Level3c");
                map[1, 0] = game.Content.Load<Texture2D>("Maps/Map3/Level3d");
                map[1, 1] = game.Content.Load<Texture2D>("Maps/Map3/Level3e");
                map[1, 2] = game.Content.Load<Texture2D>("Maps/Map3/Level3f");
                map[2, 0] = game.Content.Load<Texture2D>("Maps/Map3/Level3g");
                map[2, 1] = game.Content.Load<Texture2D>("Maps/Map3/Level3h");
                map[2, 2] = game.Content.Load<Texture2D>("Maps/Map3/Level3i");
            }
            else if (level == 4)
            {
                map[0, 0] = game.Content.Load<Texture2D>("Maps/Map4/Level4a");
                map[0, 1] = game.Content.Load<Texture2D>("Maps/Map4/Level4b");
                map[0, 2] = game.Content.Load<Texture2D>("Maps/Map4/Level4c");
                map[1, 0] = game.Content.Load<Texture2D>("Maps/Map4/Level4d");
                map[1, 1] = game.Content.Load<Texture2D>("Maps/Map4/Level4e");
                map[1, 2] = game.Content.Load<Texture2D>("Maps/Map4/Level4f");
                map[2, 0] = game.Content.Load<Texture2D>("Maps/Map4/Level4g");
                map[2, 1] = game.Content.Load<Texture2D>("Maps/Map4/Level4h");
                map[2, 2] = game.Content.Load<Texture2D>("Maps/Map4/Level4i");
            }
            else if (level == 5)
            {
                map[0, 0] = game.Content.Load<Texture2D>("Maps/Map5/Level5a");
                map[0, 1] = game.Content.Load<Texture2D>("Maps/Map5/Level5b");
                map[0, 2] = game.Content.Load<Texture2D>("Maps/Map5/Level5c");
                map[1, 0] = game.Content.Load<Texture2D>("Maps/Map5/Level5d");
                map[1, 1] = game.Content.Load<Texture2D>("Maps/Map5/Level5e");
                map[1, 2] = game.Content.Load<Texture2D>("Maps/Map5/Level5f");
                map[2, 0] = game.Content.Load<Texture2D>("Maps/Map5/Level5g");
                map[2, 1] = game.Content.Load<Texture2D>("Maps/Map5/Level5h");
                map[2, 2] = game.Content.Load<Texture2D>("Maps/Map5/Level5i");
            }

            // This y of 75 must match the origin that Draw restores and that MyBounds returns.
            position = new Vector2(0, 75);
        }

        public void Draw(SpriteBatch sp, Vector2 Offset)
        {
            //This nested loop draws the background tiles themselves
            //It also increments the position vector so the next sprite in the set is drawn immediately after
            int j = 0;
            for (int i = 0; i < 3; i++)
            {
                // j is declared outside the loop so that after the inner loop ends (j is then 3)
                // the row height can be read from column j - 1.
                j = 0;
                for (; j < 3; j++)
                {
                    // The offset is added only at draw time and is never stored, so the cursor
                    // stays in map coordinates.
                    sp.Draw(map[i, j], new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.White);
                    // Moving by each tile's own width lets tiles in a row differ in width.
                    position.X += map[i, j].Width;
                }
                // Each row advances by the height of its last tile; with 256-high tiles the rows
                // start at y 75, 331 and 587.
                position.Y += map[i, j - 1].Height;
                // Resetting x to 0 starts the next row at the grid's left edge.
                position.X = 0;
            }
            // Restores the origin so the next frame's Draw begins at the top-left tile again.
            position = new Vector2(0, 75);
        }

        /// <summary>
        /// Returns the array itself, so a change a caller makes to a cell changes what Draw
        /// renders.
        /// </summary>
        public Texture2D[,] MapTextures
        {
            get { return map; }
        }

        //Returns a rectangle representing the actual bounds of the map before the background is applied
        //Used in collision detection
        public Rectangle MyBounds()
        {
            // Width comes from the top row and height from the left column; three 512-wide tiles
            // and three 256-high tiles give a 1536 by 768 rectangle.
            int width = map[0, 0].Width + map[0, 1].Width + map[0, 2].Width;
            int height = map[0, 0].Height + map[1, 0].Height + map[2, 0].Height;
            // The rectangle is placed at (0, 75), the same origin Draw starts from, so it matches
            // the drawn map before the offset is applied.
            return new Rectangle(0, 75, width, height);
        }
    }
}
