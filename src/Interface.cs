using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    //This class contains the code to draw the interface
    //The interface consists of the status bars at the top of each player's screen tracking their capital and currently controlled unit health
    //And it also displays if they are currently in the unit controlling menu, as well as which unit type they are controlling and its detailed information
    public class Interface
    {
        Game game;

        //Fonts and texture objects
        SpriteFont mainFont;
        Texture2D winterBorder, autumnBorder, springBorder, summerBorder;
        Texture2D barBegin, bar, barEnd, curStance;
        Texture2D assaultIcon, guardIcon, suicideIcon, moveIcon;

        //This is a very basic constructor
        public Interface(Game g)
        {
            game = g;
            LoadContent();
        }

        //Basic loadcontent method that loads all of the above textures and fonts
        //NOTE: The hp bar textures do not suit their purpose very well and a complete visual overhaul might be beneficial
        public void LoadContent()
        {
            winterBorder = game.Content.Load<Texture2D>("Interface/WinterBorder");
            autumnBorder = game.Content.Load<Texture2D>("Interface/AutumnBorder");
            springBorder = game.Content.Load<Texture2D>("Interface/SpringBorder");
            summerBorder = game.Content.Load<Texture2D>("Interface/SummerBorder");
            barBegin = game.Content.Load<Texture2D>("Interface/BarBegin");
            bar = game.Content.Load<Texture2D>("Interface/Bar");
            barEnd = game.Content.Load<Texture2D>("Interface/BarEnd");
            assaultIcon = game.Content.Load<Texture2D>("Interface/Icons/AssaultIcon");
            guardIcon = game.Content.Load<Texture2D>("Interface/Icons/GuardIcon");
            suicideIcon = game.Content.Load<Texture2D>("Interface/Icons/SuicideIcon");
            moveIcon = game.Content.Load<Texture2D>("Interface/Icons/MoveIcon");
            mainFont = game.Content.Load<SpriteFont>("Fonts/InterfaceFont");
        }

        //The draw method also contains the code for the "Capitol" and "Unit" hp bars as well, which uses a lot of textures
        //NOTE: Menu bars should be drawn last over entities, but current code requires capital (largest entity) to be drawn last, followed by interface
        public void Draw(SpriteBatch sp, Player p)
        {
            //First check to see which player type component is being drawn to draw the right background border
            Vector2 pos;
            if (p.race == Player.Race.Winter)
            {
                pos = new Vector2(0, 0);
                // The computer player's panel uses the right half of the screen, starting at x
                // 512.
                if (p.ID() == Player.Controller.Computer) pos = new Vector2(512, 0);
                sp.Draw(winterBorder, pos, Color.White);
            }
            else if (p.race == Player.Race.Autumn)
            {
                pos = new Vector2(0, 0);
                if (p.ID() == Player.Controller.Computer) pos = new Vector2(512, 0);
                sp.Draw(autumnBorder, pos, Color.White);
            }
            else if (p.race == Player.Race.Spring)
            {
                pos = new Vector2(0, 0);
                if (p.ID() == Player.Controller.Computer) pos = new Vector2(512, 0);
                sp.Draw(springBorder, pos, Color.White);
            }
            else if (p.race == Player.Race.Summer)
            {
                pos = new Vector2(0, 0);
                if (p.ID() == Player.Controller.Computer) pos = new Vector2(512, 0);
                sp.Draw(summerBorder, pos, Color.White);
            }

            //Draw "Capitol" hp bar
            //This is quite hacked together unfortunately
            //First we create an offset for computer player to switch the positioning
            int computerOffset = 0;
            if (p.ID() == Player.Controller.Computer) computerOffset = 512;
            //Then we draw the text
            sp.DrawString(mainFont, "Capitol", new Vector2(5 + computerOffset, 5), Color.White);
            //Then we draw the actual bar and increment it horizontally using the for loop
            sp.Draw(barBegin, new Vector2(70 + computerOffset, 10), Color.Gray);
            // The gray bar is always a full 90 segments and acts as the background behind the gold
            // health bar.
            float width = 90;
            float lastOne = 0;
            // Each segment is 2 pixels wide. For example, 90 segments span 180 pixels starting at
            // x 77.
            for (int i = 0; i < (int)width; i++)
            {
                sp.Draw(bar, new Vector2(77 + computerOffset + (2 * i), 10), Color.Gray);
                lastOne = i;
            }
            // The end cap sits on the last segment drawn. When no segments are drawn, lastOne
            // stays 0 and the cap sits at the bar's start.
            sp.Draw(barEnd, new Vector2(77 + computerOffset + (lastOne * 2f), 10), Color.Gray);

            //Now we repeat this same code except we calculate the width of the bar by dividing the current hp of the capital by its maxHp and multiplying by the total width
            sp.Draw(barBegin, new Vector2(70 + computerOffset, 10), Color.Gold);
            // Health is scaled to 90 segments and truncated. For example, 2500 of 5000 hp gives 45
            // segments, and any hp below 1/90 of max gives none.
            width = ((float)p.MyCapital().MyHp() / (float)p.MyCapital().MyMaxHp()) * 90f;
            lastOne = 0;
            for (int i = 0; i < (int)width; i++)
            {
                sp.Draw(bar, new Vector2(77 + computerOffset + (2 * i), 10), Color.Gold);
                lastOne = i;
            }
            sp.Draw(barEnd, new Vector2(77 + computerOffset + (lastOne * 2f), 10), Color.Gold);

            //Now for unit-controlling display this entire section repeats itself with a new horizontal label
            //This bar is never computer-controlled, so it doesn't need the offset
            //Draw "Unit" hp bar
            if (p.state == Player.State.Possessing || p.state == Player.State.UnitMenu)
            {
                // The unit panel sits at a fixed x of 281 for every player.
                float xOff = 281;
                sp.DrawString(mainFont, "Unit", new Vector2(xOff, 5), Color.White);		
                sp.Draw(barBegin, new Vector2(xOff + 40, 10), Color.Gray);
                width = 75;
                lastOne = 0;
                for (int i = 0; i < (int)width; i++)
                {
                    sp.Draw(bar, new Vector2(xOff + 47 + (2 * i), 10), Color.Gray);
                    lastOne = i;
                }
                sp.Draw(barEnd, new Vector2(xOff + 47 + (lastOne * 2f), 10), Color.Gray);

                sp.Draw(barBegin, new Vector2(xOff + 40, 10), Color.Linen);
                // This assumes a possessed unit exists in both the Possessing and UnitMenu states.
                // It is scaled to 75 segments, so 35 of 70 hp gives 37 segments.
                width = ((float)p.MyPossessedUnit().MyHp() / (float)p.MyPossessedUnit().MyMaxHp()) * 75f;
                lastOne = 0;
                for (int i = 0; i < (int)width; i++)
                {
                    sp.Draw(bar, new Vector2(xOff + 47 + (2 * i), 10), Color.Linen);
                    lastOne = i;
                }
                sp.Draw(barEnd, new Vector2(xOff + 47 + (lastOne * 2f), 10), Color.Linen);

                //If the player is controlling a unit that unit stance is drawn here
                //Uses the if statements to determine which icon to display depending on current unit stance
                if (p.MyPossessedUnit().stance == Unit.Stance.Guard) curStance = guardIcon;
                else if (p.MyPossessedUnit().stance == Unit.Stance.Assault) curStance = assaultIcon;
                else if (p.MyPossessedUnit().stance == Unit.Stance.Suicide) curStance = suicideIcon;
                else curStance = moveIcon;
                sp.Draw(curStance, new Vector2(xOff + 40, 30), Color.White);

                //The next lines draw the "Damage" bar, which is just the same as the others except red and showing the currently possessed unit's damage amount
                sp.DrawString(mainFont, "D", new Vector2(xOff + 85, 38), Color.White);
                sp.Draw(barBegin, new Vector2(xOff + 105, 43), Color.Crimson);
                lastOne = 0;
                // One segment is drawn per point of damage, unscaled. For example, a damage of 60
                // draws 120 pixels.
                for (int i = 0; i < p.MyPossessedUnit().MyDamage(); i++)
                {
                    sp.Draw(bar, new Vector2(xOff + 112 + (2 * i), 43), Color.Crimson);
                    lastOne = i;
                }
                sp.Draw(barEnd, new Vector2(xOff + 112 + (2f * lastOne), 43), Color.Crimson);
            }
        }
    }
}
