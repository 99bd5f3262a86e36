/*
 * Builds a player's capital location. The constructor sets the inherited fields to fixed values
 * (5000 of 5000 hp) and then loads a sprite chosen by the owner's race, and a property reads and
 * writes the position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    //Class for the capital location
    public class Capital : Location
    {
        //Basic constructor for the class
        public Capital(Game g, Player Owner, Vector2 Pos)
        {
            game = g;
            kind = Kind.Location;
            owner = Owner;
            position = Pos;
            type = Type.Capital;
            hp = 5000;
            maxHp = 5000;
            // LoadContent reads owner.race and game.Content, so both must be assigned above this
            // call.
            LoadContent();
        }

        public void LoadContent()
        {
            //Loads the correct sprite depending on which race owns it
            if (owner.race == Player.Race.Winter) sprite = game.Content.Load<Texture2D>("Locations/Capitals/WinterCapital");
            else if (owner.race == Player.Race.Spring) sprite = game.Content.Load<Texture2D>("Locations/Capitals/SpringCapital");
            else if (owner.race == Player.Race.Autumn) sprite = game.Content.Load<Texture2D>("Locations/Capitals/AutumnCapital");
            else if (owner.race == Player.Race.Summer)
            {
                // Only the Summer capital also loads a sprite sheet; for the other races
                // spriteSheet is not assigned here, and sprite stays unset if the race matches
                // none of the four.
                sprite = game.Content.Load<Texture2D>("Locations/Capitals/SummerCapital");
                spriteSheet = game.Content.Load<Texture2D>("Locations/Capitals/SummerCapitalSheet");
            }
        }

        public Vector2 Location
        {
            get { return position;  }
            set { position = value; }
        }


    }
}
