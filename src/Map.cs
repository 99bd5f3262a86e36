/*
 * Represents one playing field: a 3 by 3 grid of background tiles drawn from a fixed origin, a
 * minimap and song chosen by level number, the two players' start points, and a list of structures
 * the game copies into its entity list. The level constructor loads content, sets start points,
 * gives each Player this map and its start location, loads the players' content and then places
 * capitals, spires and quarries. The custom-map constructor does the same except that it sets no
 * start points and places no structures. The static golems flag, toggled from the editor, decides
 * whether quarries are placed when a level map is built.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Four_Corners
{
    public class Map
    {
        private Game game;
        private Texture2D miniMap; //what the user sees
        private Vector2 position; //where the map's upper left corner is drawn
        private Vector2 p1Loc; //the starting position of player one, picked by map
        private Vector2 p2Loc;
        private Player.Race p1Race; //the races, used for the renderables unders
        private Player.Race p2Race;
        /// <summary>
        /// Filled with the two capitals first, then neutral spires and quarries with a null owner;
        /// the Structures setter can replace the whole list.
        /// </summary>
        private List<Entity> structures = new List<Entity>(); //the collider for all the structures
        private int myLevel; //keeps track of which level this map is
        /// <summary>
        /// Static, so one setting is shared by every Map; it is read only by PlaceStructures during
        /// construction.
        /// </summary>
        public static bool golems = true;

        #region unders
        Texture2D winterGround;
        Texture2D springGround;
        Texture2D autumnGround;
        Texture2D summerGround;
        #endregion

        /// <summary>
        /// Indexed [row, column]: Draw moves X along the second index and Y down the first.
        /// </summary>
        private Texture2D[,] map; //keeps track of what to render in the background
        private Song curSong;

        public Map(Game g, Player p1, Player p2, int level)
        {
            game = g;
            myLevel = level;
            // LoadContent replaces this array with MapTexture's grid.
            map = new Texture2D[3, 3];
            LoadContent();
            SetPlayerStartingLocations(level);
            p1Race = p1.race;
            p2Race = p2.race;
            p1.SetCurrentMap(this);
            p2.SetCurrentMap(this);
            p1.SetStartLocation(p1Loc); //need to set these to keep track after death
            p2.SetStartLocation(p2Loc);
            p1.LoadContent();
            p2.LoadContent();

            // Structures are placed last, after the players have been given this map and have
            // loaded their content.
            PlaceStructures(g, p1, p2, level);
        }

        /// <summary>
        /// This constructor never assigns p1Loc and p2Loc, so the players receive zero vectors, and
        /// it adds no structures; SetPlayerLocations and AddStructure can set these later.
        /// </summary>
        public Map(Game g, Player p1, Player p2, int level,bool isCustomMap)
        {
            game = g;
            myLevel = level;
            map = new Texture2D[3, 3];
            LoadContent();
            p1Race = p1.race;
            p2Race = p2.race;
            p1.SetCurrentMap(this);
            p2.SetCurrentMap(this);
            p1.SetStartLocation(p1Loc); //need to set these to keep track after death
            p2.SetStartLocation(p2Loc);
            p1.LoadContent();
            p2.LoadContent();
        }

        public void LoadContent()
        {
            // Levels 1 to 5 each pick a minimap and a song, with 4 and 5 reusing the songs of 1
            // and 2; any other level leaves miniMap and curSong null.
            map = new MapTexture(game, myLevel).MapTextures;

            if (myLevel == 1)
            {
                miniMap = game.Content.Load<Texture2D>("Maps/MiniMap1");
                curSong = game.Content.Load<Song>("Sounds/Background/background 1");
            }
            else if (myLevel == 2)
            {
                miniMap = game.Content.Load<Texture2D>("Maps/MiniMap2");
                curSong = game.Content.Load<Song>("Sounds/Background/background 2");
            }
            else if (myLevel == 3)
            {
                miniMap = game.Content.Load<Texture2D>("Maps/MiniMap3");
                curSong = game.Content.Load<Song>("Sounds/Background/background 3");
            }
            else if (myLevel == 4)
            {
                miniMap = game.Content.Load<Texture2D>("Maps/MiniMap4");
                curSong = game.Content.Load<Song>("Sounds/Background/background 1");
            }
            else if (myLevel == 5)
            {
                miniMap = game.Content.Load<Texture2D>("Maps/MiniMap5");
                curSong = game.Content.Load<Song>("Sounds/Background/background 2");
            }
            

            // All four race grounds are loaded so that Draw can pick one by race.
            winterGround = game.Content.Load<Texture2D>("Maps/Unders/WinterUnder");
            springGround = game.Content.Load<Texture2D>("Maps/Unders/SpringUnder");
            autumnGround = game.Content.Load<Texture2D>("Maps/Unders/AutumnUnder");
            summerGround = game.Content.Load<Texture2D>("Maps/Unders/SummerUnder");

            // Draw also resets position to this value after each frame's tile pass.
            position = new Vector2(0, 75); //where the map tiles are drawn from
        }

        public void Update()
        {
            //nothing here, but this class is still here for future growth
        }

        public void Draw(SpriteBatch sp, Vector2 Offset)
        {
            // j is declared outside the loops so that after each row it equals 3, making map[i, j
            // - 1] the row's last tile, whose height sets the next row's Y. With three 600 by 400
            // tiles per row, tiles land at X 0, 600 and 1200 and rows at Y 75, 475 and 875, before
            // Offset is added.
            int j = 0;
            for (int i = 0; i < 3; i = i + 1)
            {
                for (j = 0; j < 3; j = j + 1)
                {
                    sp.Draw(map[i, j], new Vector2(position.X + Offset.X, position.Y + Offset.Y), Color.White); //the top left corner of the map
                    position.X += (map[i, j].Width);
                }
                position.Y += (map[i, j-1].Height); //go to the next readway the depth of the map segment before
                position.X = 0; //reset the x
            }

            // position serves as a cursor during the tile pass, so it is restored here for the
            // next call.
            position = new Vector2(0, 75);

            // Each player's race ground is drawn over the tiles, centered on its start location
            // plus 100 on each axis. A 200 by 200 texture for p1Loc (50, 450) is drawn from (50,
            // 450) plus Offset. A race other than these four draws nothing.
            if (p1Race == Player.Race.Winter)
                sp.Draw(winterGround, new Vector2(p1Loc.X - winterGround.Width / 2 + Offset.X + 100, p1Loc.Y - winterGround.Height / 2 + Offset.Y + 100), Color.White); //draw the first player's under
            else if (p1Race == Player.Race.Spring)
                sp.Draw(springGround, new Vector2(p1Loc.X - springGround.Width / 2 + Offset.X + 100, p1Loc.Y - springGround.Height / 2 + Offset.Y + 100), Color.White);
            else if (p1Race == Player.Race.Autumn)
                sp.Draw(autumnGround, new Vector2(p1Loc.X - autumnGround.Width / 2 + Offset.X + 100, p1Loc.Y - autumnGround.Height / 2 + Offset.Y + 100), Color.White);
            else if (p1Race == Player.Race.Summer)
                sp.Draw(summerGround, new Vector2(p1Loc.X - summerGround.Width / 2 + Offset.X + 100, p1Loc.Y - summerGround.Height / 2 + Offset.Y + 100), Color.White);

            if (p2Race == Player.Race.Winter)
                sp.Draw(winterGround, new Vector2(p2Loc.X - winterGround.Width / 2 + Offset.X + 100, p2Loc.Y - winterGround.Height / 2 + Offset.Y + 100), Color.White);
            else if (p2Race == Player.Race.Spring)
                sp.Draw(springGround, new Vector2(p2Loc.X - springGround.Width / 2 + Offset.X + 100, p2Loc.Y - springGround.Height / 2 + Offset.Y + 100), Color.White);
            else if (p2Race == Player.Race.Autumn)
                sp.Draw(autumnGround, new Vector2(p2Loc.X - autumnGround.Width / 2 + Offset.X + 100, p2Loc.Y - autumnGround.Height / 2 + Offset.Y + 100), Color.White);
            else if (p2Race == Player.Race.Summer)
                sp.Draw(summerGround, new Vector2(p2Loc.X - summerGround.Width / 2 + Offset.X + 100, p2Loc.Y - summerGround.Height / 2 + Offset.Y + 100), Color.White);
            
        }


        public Rectangle MyBounds()
        {
            // Width sums the first row and height sums the first column, so every row is taken to
            // match; three 600-wide tiles give 1800. The rectangle starts at Y 75, the same origin
            // Draw uses for the tiles.
            int width = map[0, 0].Width + map[0, 1].Width + map[0, 2].Width;//calculate bounds
            int height = map[0,0].Height + map[1,0].Height + map[2,0].Height;
            
            return new Rectangle(0,75,width,height);
            //the top header, should be 75, and the width and height should be
            //the sum of all the corresponding lengths and widths of the maps
        }

        public Texture2D MyMiniMap()
        {
            return miniMap;
        }

        public Song song()
        {
            return curSong;
        }

        public List<Entity> Structures
        {
            get { return structures; }
            set { structures = value; }
        }

        public void AddStructure(Entity e)
        { 
            structures.Add(e); 
        }

        //create structures
        private void PlaceStructures(Game game, Player player1, Player player2, int level)
        {
            // Capitals come from the players, while spires and, when golems is on, quarries are
            // neutral. A level outside 1 to 5 adds nothing and leaves the list empty.
            switch (level)
            {
                case 1:
                    structures.Add(player1.MyCapital());
                    structures.Add(player2.MyCapital());
                    structures.Add(new Spire(game, null, new Vector2(850, 175)));
                    structures.Add(new Spire(game, null, new Vector2(850, 800)));
                    if(golems)
                        structures.Add(new Quary(game, null, new Vector2(865, 500)));
                    break;
                case 2:
                    structures.Add(player1.MyCapital());
                    structures.Add(player2.MyCapital());
                    structures.Add(new Spire(game, null, new Vector2(450, 550)));
                    structures.Add(new Spire(game, null, new Vector2(1200, 1200)));
                    structures.Add(new Spire(game, null, new Vector2(825, 900)));
                    if (golems)
                    {
                        structures.Add(new Quary(game, null, new Vector2(1450, 250)));
                        structures.Add(new Quary(game, null, new Vector2(350, 1500)));
                    }
                    break;
                case 3:
                    structures.Add(player1.MyCapital());
                    structures.Add(player2.MyCapital());
                    structures.Add(new Spire(game, null, new Vector2(200, 200)));
                    structures.Add(new Spire(game, null, new Vector2(1150, 1650)));
                    if (golems)
                    {
                        structures.Add(new Quary(game, null, new Vector2(750, 900)));
                        structures.Add(new Quary(game, null, new Vector2(600, 1050)));
                        structures.Add(new Quary(game, null, new Vector2(900, 1050)));
                    }
                    break;
                case 4:
                    structures.Add(player1.MyCapital());
                    structures.Add(player2.MyCapital());
                    structures.Add(new Spire(game, null, new Vector2(100, 100)));
                    structures.Add(new Spire(game, null, new Vector2(100, 1250)));
                    structures.Add(new Spire(game, null, new Vector2(1250, 100)));
                    structures.Add(new Spire(game, null, new Vector2(1250, 1250)));
                    if (golems)
                    {
                        structures.Add(new Quary(game, null, new Vector2(700, 150)));
                        structures.Add(new Quary(game, null, new Vector2(700, 1250)));
                    }
                    break;
                case 5:
                    structures.Add(player1.MyCapital());
                    structures.Add(player2.MyCapital());
                    structures.Add(new Spire(game, null, new Vector2(425, 1425)));
                    structures.Add(new Spire(game, null, new Vector2(100, 700)));
                    structures.Add(new Spire(game, null, new Vector2(100, 1900)));
                    structures.Add(new Spire(game, null, new Vector2(750, 1100)));
                    structures.Add(new Spire(game, null, new Vector2(750, 2300)));
                    if (golems)
                    {
                        structures.Add(new Quary(game, null, new Vector2(700, 150)));
                        structures.Add(new Quary(game, null, new Vector2(700, 2750)));
                    }
                    break;
            }
        }

        /// <summary>
        /// Levels outside 1 to 5 leave both locations at their default zero vectors.
        /// </summary>
        private void SetPlayerStartingLocations(int level)
        {
            switch (level)
            {
                case 1:
                    p1Loc = new Vector2(50, 450);
                    p2Loc = new Vector2(1550, 450);
                    break;
                case 2:
                    p1Loc = new Vector2(50, 150);
                    p2Loc = new Vector2(1600, 1500);
                    break;
                case 3:
                    p1Loc = new Vector2(200, 1600);
                    p2Loc = new Vector2(1100, 200);
                    break;
                case 4:
                    p1Loc = new Vector2(850, 550);
                    p2Loc = new Vector2(450, 550);
                    break;
                case 5:
                    p1Loc = new Vector2(400, 100);
                    p2Loc = new Vector2(400, 2700);
                    break;
            }
        }

        //For map editor.
        public static void ToggleGolems()
        {
            // Affects only maps constructed after the toggle, not one already built.
            golems = !golems;
        }

        //For map editor.
        public void SetPlayerLocations(Vector2 loc1, Vector2 loc2)
        {
            // Updates only the fields that Draw uses; players that received their start location
            // in the constructor are not given the new values.
            p1Loc = loc1;
            p2Loc = loc2;
        }

    }
}
