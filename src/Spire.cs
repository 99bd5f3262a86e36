/*
 * Models a capturable spire with four orbs, each tagged with a race. TakeOrb turns the orbs one at
 * a time to the race of a player who does not own the spire. The fourth turn moves ownership,
 * adjusts both players' spire counts and swaps in the new owner's top texture. LoadContent picks a
 * capital sprite with every orb in the owner's race, or a neutral sprite with no orb owners.
 * DrawOrbs paints the four orbs near the corners of spriteTop, and capture sounds play through a
 * switch shared by all spires.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Four_Corners
{
    public class Spire : Location
    {
        Texture2D orb, orbSheet;
        Texture2D winterTop, springTop, autumnTop, summerTop;
        /// <summary>
        /// Race shown by each orb: 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right, as
        /// DrawOrbs places them.
        /// </summary>
        Player.Race[] orbOwners = new Player.Race[4];

        /// <summary>
        /// This field is static, so ToggleSound mutes or unmutes capture sounds for every spire at
        /// once.
        /// </summary>
        static bool soundEffects = true;

        SoundEffect captureOrb;
        SoundEffect captureSpire;

        public Spire(Game g, Player Owner, Vector2 Pos)
        {
            game = g;
            kind = Entity.Kind.Location;
            owner = Owner;
            position = Pos;
            type = Location.Type.Spire;
            hp = 5000;
            maxHp = 5000;
            // LoadContent reads owner, so owner must be set before this call.
            LoadContent();
        }
        public void LoadContent()
        {
            orb = game.Content.Load<Texture2D>("Locations/Orb");
            orbSheet = game.Content.Load<Texture2D>("Locations/OrbSheet");
            winterTop = game.Content.Load<Texture2D>("Locations/SpireTopWinter");
            springTop = game.Content.Load<Texture2D>("Locations/SpireTopSpring");
            autumnTop = game.Content.Load<Texture2D>("Locations/SpireTopAutumn");
            summerTop = game.Content.Load<Texture2D>("Locations/SpireTopSummer");
            spriteShadow = game.Content.Load<Texture2D>("Locations/SpireShadow");
            captureOrb = game.Content.Load<SoundEffect>("Sounds/OrbCapture");
            captureSpire = game.Content.Load<SoundEffect>("Sounds/SpireCapture");
            // An owned spire gets its race's capital sprite and all four orbs in its race. A spire
            // with no owner gets the neutral sprite and top, and four orbs of Race.None.
            if (owner != null)
            {
                if (owner.race == Player.Race.Winter)
                    sprite = game.Content.Load<Texture2D>("Locations/Capitals/WinterCapital");
                else if (owner.race == Player.Race.Spring)
                    sprite = game.Content.Load<Texture2D>("Locations/Capitals/SpringCapital");
                else if (owner.race == Player.Race.Autumn)
                    sprite = game.Content.Load<Texture2D>("Locations/Capitals/AutumnCapital");
                else if (owner.race == Player.Race.Summer)
                    sprite = game.Content.Load<Texture2D>("Locations/Capitals/SummerCapital");

                orbOwners[0] = owner.race;
                orbOwners[1] = owner.race;
                orbOwners[2] = owner.race;
                orbOwners[3] = owner.race;
            }
            else
            {
                sprite = game.Content.Load<Texture2D>("Locations/Spire");
                spriteTop = game.Content.Load<Texture2D>("Locations/SpireTop");
                orbOwners[0] = Player.Race.None;
                orbOwners[1] = Player.Race.None;
                orbOwners[2] = Player.Race.None;
                orbOwners[3] = Player.Race.None;
            }
        }
        public Rectangle MyCenter()
        {
            // A 50-by-50 square whose centre is Me().Center, calling Me() once for each
            // coordinate.
            return new Rectangle(this.Me().Center.X - 25, this.Me().Center.Y - 25, 50, 50);
        }
        public Texture2D Orb()
        {
            return orb;
        }      

        /// <summary>
        /// Maps an orb's race to its tint, with White for None, and i must be 0 to 3. DrawOrbs uses
        /// White to pick the still orb texture.
        /// </summary>
        public Color OrbColor(int i)
        {
            if (orbOwners[i] == Player.Race.Winter) return Color.Cyan;
            else if (orbOwners[i] == Player.Race.Autumn) return Color.OrangeRed;
            else if (orbOwners[i] == Player.Race.Spring) return Color.LimeGreen;
            else if (orbOwners[i] == Player.Race.Summer) return Color.Yellow;
            else return Color.White;
        }
        public void TakeOrb(Player p)
        {
            // Only a player who does not own the spire can take orbs. Each call turns the first
            // orb, in index order, that is not already in p's race, and orbs held by another race
            // count as not p's. From four Race.None orbs an Autumn player needs four calls: three
            // play the orb sound, and the fourth plays the spire sound and captures. If all four
            // orbs already show p's race, the call changes nothing.
            if (owner != p)
            {
                if (orbOwners[0] != p.race)
                {
                    orbOwners[0] = p.race;
                    PlayCaptureOrb();
                }
                else if (orbOwners[1] != p.race)
                {
                    orbOwners[1] = p.race;
                    PlayCaptureOrb();
                }
                else if (orbOwners[2] != p.race)
                {
                    orbOwners[2] = p.race;
                    PlayCaptureOrb();
                }
                else if (orbOwners[3] != p.race)
                {
                    // The fourth orb captures the spire. The old owner, if any, loses a spire
                    // before owner becomes p and p gains one.
                    orbOwners[3] = p.race;
                    PlayCaptureSpire();
                    if (owner != null)
                        owner.numberOfSpires--;
                    owner = p;
                    p.numberOfSpires++;
                    if (owner.race == Player.Race.Winter)
                        spriteTop = winterTop;
                    else if (owner.race == Player.Race.Spring)
                        spriteTop = springTop;
                    else if (owner.race == Player.Race.Autumn)
                        spriteTop = autumnTop;
                    else if (owner.race == Player.Race.Summer)
                        spriteTop = summerTop;
                }
            }
        }
        public void DrawOrbs(SpriteBatch sp, Vector2 Offset, float timer)
        {
            // Orbs sit at one tenth and nine tenths of spriteTop's size using integer division,
            // pulled back by the orb's size on the far sides. A 100×100 top with a 16-pixel orb
            // puts the left orbs at x+10 and the right ones at x+74.
            Vector2 topLeftOrb = new Vector2(position.X + spriteTop.Width / 10 + Offset.X, position.Y + spriteTop.Height / 10 + Offset.Y);
            Vector2 topRightOrb = new Vector2(position.X + spriteTop.Width / 10 * 9 - orb.Width + Offset.X, position.Y + spriteTop.Height / 10 + Offset.Y);
            Vector2 bottomLeftOrb = new Vector2(position.X + spriteTop.Width / 10 + Offset.X, position.Y + spriteTop.Height / 10 * 9 - orb.Height + Offset.Y);
            Vector2 bottomRightOrb = new Vector2(position.X + spriteTop.Width / 10 * 9 - orb.Width + Offset.X, position.Y + spriteTop.Height / 10 * 9 - orb.Height + Offset.Y);

            Rectangle orbRec;
            // timer picks one of seven equal frames across orbSheet, from the range k/7 to
            // (k+1)/7. A timer of 0.5 is above 3/7, so it gives frame 3. Values of 1/7 or less
            // give frame 0, and values above 6/7 give frame 6.
            if (timer > (6.0f / 7.0f)) orbRec = new Rectangle(orbSheet.Width / 7 * 6, 0, orbSheet.Width / 7, orbSheet.Height);
            else if (timer > (5.0f / 7.0f)) orbRec = new Rectangle(orbSheet.Width / 7 * 5, 0, orbSheet.Width / 7, orbSheet.Height);
            else if (timer > (4.0f / 7.0f)) orbRec = new Rectangle(orbSheet.Width / 7 * 4, 0, orbSheet.Width / 7, orbSheet.Height);
            else if (timer > (3.0f / 7.0f)) orbRec = new Rectangle(orbSheet.Width / 7 * 3, 0, orbSheet.Width / 7, orbSheet.Height);
            else if (timer > (2.0f / 7.0f)) orbRec = new Rectangle(orbSheet.Width / 7 * 2, 0, orbSheet.Width / 7, orbSheet.Height);
            else if (timer > (1.0f / 7.0f)) orbRec = new Rectangle(orbSheet.Width / 7, 0, orbSheet.Width / 7, orbSheet.Height);
            else orbRec = new Rectangle(0, 0, orbSheet.Width / 7, orbSheet.Height);

            // An orb with a race draws the animated frame tinted by that race. An orb with no race
            // draws the still orb texture in white.
            if (OrbColor(0) != Color.White) sp.Draw(orbSheet, topLeftOrb, orbRec, OrbColor(0)); else sp.Draw(orb, topLeftOrb, OrbColor(0));
            if (OrbColor(1) != Color.White) sp.Draw(orbSheet, topRightOrb, orbRec, OrbColor(1)); else sp.Draw(orb, topRightOrb, OrbColor(1));
            if (OrbColor(2) != Color.White) sp.Draw(orbSheet, bottomLeftOrb, orbRec, OrbColor(2)); else sp.Draw(orb, bottomLeftOrb, OrbColor(2));
            if (OrbColor(3) != Color.White) sp.Draw(orbSheet, bottomRightOrb, orbRec, OrbColor(3)); else sp.Draw(orb, bottomRightOrb, OrbColor(3));

        }

        private void PlayCaptureOrb()
        {
            if (soundEffects)
                captureOrb.Play();
        }

        private void PlayCaptureSpire()
        {
            if (soundEffects)
                captureSpire.Play();
        }

        public static void ToggleSound()
        {
            soundEffects = !soundEffects;
        }
    }
}
