/*
 * Keeps a list of named menu entries, each with a screen position and an optional picture, and
 * draws them with a fading seasonal spirit on both sides of the selected entry. Three parallel
 * lists, menuItems, pos and menuTextures, share one index, and menuItemCount is the count that
 * Draw and the select methods go by. Names in ucanttouchthis are drawn gray and stepped over by
 * selection, and empty names act as spacers. Update moves off spacers, picks new spirits and fades
 * them in, and the select methods move curMenuItem.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Four_Corners
{
    public class Menu
    {
        /// <summary>
        /// This is the item cap, and only addMenuItem checks it. The list capacities are also set
        /// from it.
        /// </summary>
        private static int MAX = 20;

        // Fields
        private int menuItemCount;
        /// <summary>
        /// Index of the selected item into all three parallel lists.
        /// </summary>
        private int curMenuItem;
        private List<string> menuItems = new List<string>();
        /// <summary>
        /// Position of each item, at the same index as its name.
        /// </summary>
        private List<Vector2> pos;
        private SpriteFont font;

        /// <summary>
        /// Picture for each item, or null when addTexture knows no picture for that name. Draw
        /// falls back to text in that case.
        /// </summary>
        private List<Texture2D> menuTextures = new List<Texture2D>();

        private Texture2D backgroundTexture;
        private Texture2D SpringSpirit;
        private Texture2D WinterSpirit;
        private Texture2D AutumnSpirit;
        private Texture2D SummerSpirit;
        /// <summary>
        /// SelectedSpirit is the spirit fading in. OldSpirit is the one it replaces, and it is
        /// drawn opaque until the fade ends.
        /// </summary>
        private Texture2D SelectedSpirit;
        private Texture2D OldSpirit;
        private Vector2 menuPos = Vector2.Zero;
        private Game game;

        private Random generator = new Random();

        /// <summary>
        /// Fade state: alphaValue is the new spirit's alpha, and transition stays true while it
        /// rises. Because transition starts true, the first spirit fades in at once.
        /// </summary>
        private int alphaValue = 0;
        private int fadeIncrement = 2;
        private bool transition = true;

        /// <summary>
        /// Names drawn gray and skipped by the select methods. MAX is only the starting capacity;
        /// the list is public and can grow past it.
        /// </summary>
        public List<String> ucanttouchthis = new List<String>(Menu.MAX);

        /// <summary>
        /// addMenuItemToFront sets this whatever name it adds.
        /// </summary>
        public bool HasResume = false;

        // Constructor
        public Menu(Game g)
        {
            menuItemCount = 0;
            curMenuItem = 0;
            this.pos = new List<Vector2>(MAX);
            game = g;
            menuPos = new Vector2(-115, 0);
            LoadContent();
            // The spirits are loaded in LoadContent, so these lines must follow it. Both start as
            // Spring, so the first fade shows Spring over Spring.
            OldSpirit = SpringSpirit;
            SelectedSpirit = SpringSpirit;
        }

        public void Initialize()
        {
        }

        public void LoadContent()
        {
            this.font = game.Content.Load<SpriteFont>("Fonts/MenuFont"); // define the font, using the spriteFont file we added
            SpringSpirit = game.Content.Load<Texture2D>("Menu/SpringSpirit");
            WinterSpirit = game.Content.Load<Texture2D>("Menu/WinterSpirit");
            AutumnSpirit = game.Content.Load<Texture2D>("Menu/AutumnSpirit");
            SummerSpirit = game.Content.Load<Texture2D>("Menu/SummerSpirit");
        }

        public void SetBackground(Texture2D T)
        {
            backgroundTexture = T;
        }

        public void addMenuItem(string name, Vector2 p) // add an item with a name and position
        {
            if (menuItemCount < MAX)
            {
                menuItems.Add(name);
                pos.Add(p);
                menuItemCount++;
                // addTexture appends, so the picture lands at the same index as the name and the
                // position.
                this.addTexture(menuTextures, name);
            }
        }
        public void addMenuItemToFront(string name, Vector2 p) // add an item with a name and position
        {
            // Rebuilds all three lists with the new item at index 0, then copies the old items
            // after it and reloads each picture through addTexture. There is no MAX check here.
            // curMenuItem is left unchanged, so it now names the item one place earlier: with [New
            // Game, Options] and Options selected, adding Resume leaves New Game selected.
            List<String> newList = new List<String>(MAX);
            List<Vector2> newPos = new List<Vector2>(MAX);
            List<Texture2D> newTex = new List<Texture2D>(MAX);

            newList.Add(name);
            newPos.Add(p);
            addTexture(newTex, name); 

            for (int i = 0; i < menuItemCount; i++)
            {
                newList.Add(menuItems[i]);
                newPos.Add(pos[i]);
                addTexture(newTex, menuItems[i]);
            }

            menuItems = newList;
            pos = newPos;
            menuTextures = newTex;
            menuItemCount++;
            HasResume = true;
            
        }
        public void removeMenuItem(string removeThis)
        {
            try
            {
                // IndexOf gives -1 for an unknown name and RemoveAt then throws. The empty catch
                // lets the name removal run, which then leaves the menu as it was.
                menuTextures.RemoveAt(menuItems.IndexOf(removeThis));
            }
            catch
            {
            }
            if (menuItems.Remove(removeThis))
                menuItemCount--;
            // A removed last item that was selected leaves the one above it selected.
            if (curMenuItem == menuItemCount && curMenuItem > 0)
                curMenuItem--;
        }
        public void removeMenuItemShiftPos(string removeThis)
        {
            // pos.Remove deletes the first position equal to this item's, which is another item's
            // position if two share one. For an unknown name IndexOf returns -1 and pos[-1] throws
            // before anything is removed. Only the names and positions change here; menuTextures
            // keeps its entry.
            pos.Remove(pos[menuItems.IndexOf(removeThis)]);
            menuItems.Remove(removeThis);
            menuItemCount--;
        }
        public void DeleteFrontPos()
        {
            // Drops only the first position, so names keep their indexes and each item i takes the
            // position that was at i+1. An empty pos list throws.
            pos.Remove(pos[0]);
        }

        public void Update(GameTime gameTime) // update
        {
            // Items named "" act as spacers and are stepped over; selectPrev steps over them
            // upwards itself. Only one step is taken per update, wrapping past the end.
            if (menuItems[curMenuItem] == "")
                selectNext();

            // A number from 1 to 4 is drawn on every update but is only used when a new spirit is
            // due. It may pick the spirit already shown.
            int RandomSpirit = generator.Next(1, 5);
            // Seconds is the seconds part of the game time, so a new spirit is due in any second
            // divisible by 3. The fade traced below outlasts the second it starts in, so the next
            // change usually waits for the next such second, roughly three seconds later.
            if (gameTime.TotalGameTime.Seconds % 3 == 0 && !transition)
            {
                OldSpirit = SelectedSpirit;
                transition = true;
                alphaValue = 0;
                switch (RandomSpirit)
                {
                    case 1:
                        SelectedSpirit = SpringSpirit;
                        break;
                    case 2:
                        SelectedSpirit = WinterSpirit;
                        break;
                    case 3:
                        SelectedSpirit = AutumnSpirit;
                        break;
                    case 4:
                        SelectedSpirit = SummerSpirit;
                        break;
                }
            }
            if (transition)
            {
                // Alpha climbs 2 per update: 0 reaches 256 after 128 updates and is clamped to
                // 255. At 60 updates a second that is about 2.1 s. The clamp stops the fade at 255
                // and ends the transition.
                alphaValue += fadeIncrement;
                if (alphaValue > 255)
                {
                    alphaValue = 255;
                    transition = false;
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch) // draw
        {
            // pos must hold an entry for every index below menuItemCount. menuTextures may be
            // shorter, because each use of it checks its Count first.
            for (int i = 0; i < menuItemCount; i++)
            {
                bool blocked = false;
                // A name listed in ucanttouchthis is drawn gray, and setting blocked skips the
                // white draw below.
                foreach (String name in ucanttouchthis)
                {
                    if (name == menuItems[i])
                    {
                        if (menuTextures.Count > i && menuTextures[i] != null)
                            spriteBatch.Draw(menuTextures[i], pos[i], Color.Gray);
                        else
                        spriteBatch.DrawString(font, menuItems[i], pos[i], Color.Gray);
                        blocked = true;
                    }
                }
                if (!blocked)
                {
                    if (menuTextures.Count > i && menuTextures[i] != null)
                        spriteBatch.Draw(menuTextures[i], pos[i], Color.White);
                    else
                    spriteBatch.DrawString(font, menuItems[i], pos[i], Color.White);
                }
            
                // The test compares names, so every item that shares the selected name also gets
                // the spirits.
                if (menuItems[i] == getSelectedName())
                {
                    float width;
                    // Spirits go 60 pixels left of the item and 10 pixels past its right edge,
                    // measured from the picture width or the text width. An item at (200, 300)
                    // with a 120-wide picture gets spirits at x 140 and x 330.
                    if (menuTextures.Count > i && menuTextures[i] != null)                    
                        width = menuTextures[i].Width + 10;
                    else
                        width = font.MeasureString(menuItems[i]).X + 10;
                    // Until the fade ends, the old spirit stays drawn at full opacity under the
                    // new one.
                    if (alphaValue < 255)
                    {
                        spriteBatch.Draw(OldSpirit, new Vector2(pos[i].X - 60, pos[i].Y), Color.White);
                        spriteBatch.Draw(OldSpirit, new Vector2(pos[i].X + width, pos[i].Y), Color.White);
                    }
                    spriteBatch.Draw(SelectedSpirit, new Vector2(pos[i].X - 60, pos[i].Y), new Color(255, 255, 255, alphaValue));
                    spriteBatch.Draw(SelectedSpirit, new Vector2(pos[i].X + width, pos[i].Y), new Color(255, 255, 255, alphaValue));
                }
            }
        }

        /// <summary>
        /// Indexes menuItems directly, so it throws on an empty menu.
        /// </summary>
        public string getSelectedName() { return menuItems[curMenuItem]; }

        public void selectNext() // change the selected menu item
        {
            // Wraps from the last item to the first.
            if (curMenuItem < menuItemCount - 1)
            {
                curMenuItem++;
            }
            else
            {
                curMenuItem = 0;
            }
            // Landing on a blocked name steps again by recursion. The recursion stops when the
            // blocked list and the menu have the same number of entries, which compares sizes
            // only, not which names are listed. Empty-name spacers are not skipped here.
            foreach (String name in ucanttouchthis)
            {
                if (menuItems[curMenuItem] == name && ucanttouchthis.Count != menuItems.Count)
                    this.selectNext();
            }
        }
        public void selectNextNoWrap() // change the selected menu item
        {
            // Stays on the last item instead of wrapping, but if that item is blocked the
            // selectNext call below wraps to the start. With [A, B, C], C blocked and B selected,
            // the result is A.
            if (curMenuItem < menuItemCount - 1)
            {
                curMenuItem++;
            }
            foreach (String name in ucanttouchthis)
            {
                if (menuItems[curMenuItem] == name && ucanttouchthis.Count != menuItems.Count)
                    this.selectNext();
            }
        }
        public void selectPrev()
        {
            if (curMenuItem > 0)
            {
                curMenuItem--;
            }
            else
            {
                // Wraps from the first item to the last. An empty menu gives -1, and the lookup
                // below then throws.
                curMenuItem = menuItemCount - 1;
            }
            if (menuItems[curMenuItem] == "")
                this.selectPrev();
            foreach (String name in ucanttouchthis)
            {
                // As in selectNext, the count check stops endless recursion when every item is
                // blocked.
                if (menuItems[curMenuItem] == name && ucanttouchthis.Count != menuItems.Count)
                    this.selectPrev();
            }
        }
        public void selectPrevNoWrap()
        {
            // Stays at index 0, but landing on a spacer or a blocked name calls selectPrev, which
            // can wrap to the end. This method has no count check of its own; the selectPrev it
            // calls has one.
            if (curMenuItem > 0)
            {
                curMenuItem--;
            }
            if (menuItems[curMenuItem] == "")
                this.selectPrev();
            foreach (String name in ucanttouchthis)
            {
                if (menuItems[curMenuItem] == name)
                    this.selectPrev();
            }
        }
        /// <summary>
        /// Names not listed here add a null entry, drawn as text, so the list stays aligned with
        /// the items.
        /// </summary>
        private void addTexture(List<Texture2D> list, string name)
        {          
            if (name == "Resume")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/Resume"));
            else if (name == "Buy Game")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/BuyGame"));
            else if (name == "New Game")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/NewGame"));
            else if (name == "Options")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/Options"));
            else if (name == "Instructions")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/Instructions"));
            else if (name == "Quit")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/Quit"));
            else if (name == "Credits")
                list.Add(game.Content.Load<Texture2D>("Menu/MainMenu/Credits"));
            
            else if (name == "One Player")
                list.Add(game.Content.Load<Texture2D>("Menu/GameType/OnePlayer"));
            else if (name == "Two Player")
                list.Add(game.Content.Load<Texture2D>("Menu/GameType/TwoPlayer"));

            else if (name == "Level 1")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/Map1"));
            else if (name == "Level 2")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/Map2"));
            else if (name == "Level 3")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/Map3"));
            else if (name == "Level 4")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/Map4"));
            else if (name == "Level 5")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/Map5"));
            else if (name == "Level 6")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/Custom"));
            else if (name == "Create New Map")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/CreateNewMap"));
            else if (name == "Load Custom Map")
                list.Add(game.Content.Load<Texture2D>("Menu/Level/LoadCustomMap"));

            else if (name == "Autumn")
                list.Add(game.Content.Load<Texture2D>("Menu/Race/Autumn"));
            else if (name == "Spring")
                list.Add(game.Content.Load<Texture2D>("Menu/Race/Spring"));
            else if (name == "Summer")
                list.Add(game.Content.Load<Texture2D>("Menu/Race/Summer"));
            else if (name == "Winter")
                list.Add(game.Content.Load<Texture2D>("Menu/Race/Winter"));

            else if (name == "Easy")
                list.Add(game.Content.Load<Texture2D>("Menu/Difficulty/Easy"));
            else if (name == "Medium")
                list.Add(game.Content.Load<Texture2D>("Menu/Difficulty/Medium"));
            else if (name == "Hard")
                list.Add(game.Content.Load<Texture2D>("Menu/Difficulty/Hard"));

            else if (name == "Background Music")
                list.Add(game.Content.Load<Texture2D>("Menu/Options/BackgroundMusic"));
            else if (name == "Sound Effects")
                list.Add(game.Content.Load<Texture2D>("Menu/Options/SoundEffects"));
            else if (name == "Golems")
                list.Add(game.Content.Load<Texture2D>("Menu/Options/Golems"));
            else
                list.Add(null);

        }

        /// <summary>
        /// Reports menuItemCount, the count that Draw and the select methods use, rather than a
        /// list's Count.
        /// </summary>
        public int Count { get { return this.menuItemCount; } }
        public int SelectedIndex { get { return curMenuItem; } }
        /// <summary>
        /// The setter renames the item only. Its position and picture stay, so a picture loaded for
        /// the old name is still drawn.
        /// </summary>
        public string this[int i]
        {
            get { return menuItems[i]; }
            set { menuItems[i] = value; }
        }

        /// <summary>
        /// Returns true only when every character is both in the font and in the list below
        /// (letters, digits, space, _, - and #), and an empty string returns true. "Map-1" passes
        /// if the font has those glyphs, while "Map.1" fails on the dot. The list is rebuilt on
        /// every call.
        /// </summary>
        public bool FontSupportsString(string s)
        {
            bool supported = true;
            List<char> allowedChars = new List<char>(); 

            // Alpha
            allowedChars.Add('a');
            allowedChars.Add('b');
            allowedChars.Add('c');
            allowedChars.Add('d');
            allowedChars.Add('e');
            allowedChars.Add('f');
            allowedChars.Add('g');
            allowedChars.Add('h');
            allowedChars.Add('i');
            allowedChars.Add('j');
            allowedChars.Add('k');
            allowedChars.Add('l');
            allowedChars.Add('m');
            allowedChars.Add('n');
            allowedChars.Add('o');
            allowedChars.Add('p');
            allowedChars.Add('q');
            allowedChars.Add('r');
            allowedChars.Add('s');
            allowedChars.Add('t');
            allowedChars.Add('u');
            allowedChars.Add('v');
            allowedChars.Add('w');
            allowedChars.Add('x');
            allowedChars.Add('y');
            allowedChars.Add('z');

            // Numeric
            allowedChars.Add('1');
            allowedChars.Add('2');
            allowedChars.Add('3');
            allowedChars.Add('4');
            allowedChars.Add('5');
            allowedChars.Add('6');
            allowedChars.Add('7');
            allowedChars.Add('8');
            allowedChars.Add('9');
            allowedChars.Add('0');

            // Upper
            allowedChars.Add('A');
            allowedChars.Add('B');
            allowedChars.Add('C');
            allowedChars.Add('D');
            allowedChars.Add('E');
            allowedChars.Add('F');
            allowedChars.Add('G');
            allowedChars.Add('H');
            allowedChars.Add('I');
            allowedChars.Add('J');
            allowedChars.Add('K');
            allowedChars.Add('L');
            allowedChars.Add('M');
            allowedChars.Add('N');
            allowedChars.Add('O');
            allowedChars.Add('P');
            allowedChars.Add('Q');
            allowedChars.Add('R');
            allowedChars.Add('S');
            allowedChars.Add('T');
            allowedChars.Add('U');
            allowedChars.Add('V');
            allowedChars.Add('W');
            allowedChars.Add('X');
            allowedChars.Add('Y');
            allowedChars.Add('Z');

            // Special
            allowedChars.Add(' ');
            allowedChars.Add('_');
            allowedChars.Add('-');
            allowedChars.Add('#');

            foreach (char ch in s)
            {
                if (!font.Characters.Contains(ch) || !allowedChars.Contains(ch))
                {
                    supported = false;
                    break;
                }
            }

            return supported;
        }
    }
}
