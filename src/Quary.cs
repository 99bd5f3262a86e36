/*
 * Quary is a Location that plays a four-stage build animation on a timer, then shows an animated
 * sleeping sheet with a rotating orb drawn in two halves around it. Update advances three separate
 * timers (build, sleep and orb). The Quary branch of Location.Draw and this class's Drawzor read
 * those timers, and Drawzor is only reached once building is false. Two orb slots record which
 * race has taken each orb. TakeOrb fills them one at a time, and when a non-owner fills the second
 * it clears both slots, restarts the build and sleep timers and records the captor as master.
 * DrawOrbs tints the orbs by race through OrbColor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Four_Corners
{
    public class Quary : Location
    {
        // sounds!
        private SoundEffect captureOrb;
        /// <summary>
        /// Played from TakeOrb: captureOrb when the first slot is taken, captureSpire when the
        /// second completes a capture.
        /// </summary>
        private SoundEffect captureSpire;

        // the god/owner of this quarry
        public Player master = null;

        // the races who take the orb taking turn
        Player.Race[] orbOwners = new Player.Race[2];

        // has the master been "capturedamundo"? (captured)
        public bool captured = false;

        // the lights atop this quarry
        Texture2D orb;
        /// <summary>
        /// orb is the plain still image drawn for an untaken slot; orbSheet is the seven-frame
        /// animation drawn, tinted, for a taken one.
        /// </summary>
        Texture2D orbSheet;

        // Normal Sheets
        Texture2D quary1;
        Texture2D quary2;
        Texture2D quary3;
        /// <summary>
        /// Build stages in order; Update picks one per quarter of BUILD_TIME and returns to quary1
        /// once building ends.
        /// </summary>
        Texture2D quary4;

        // Sleeping Sheet
        Texture2D quarySheet;

        // Rotation Sheets
        Texture2D orbRotateSheetBot;
        /// <summary>
        /// The bottom half is drawn before the quarry sheet and the top half after it, so the
        /// quarry appears sandwiched inside the orb.
        /// </summary>
        Texture2D orbRotateSheetTop;

        // are we being built?
        public bool building = true;

        // constants for how long things take
        float BUILD_TIME = 60.0f;
        /// <summary>
        /// All three are lengths in seconds: the full build, one sleep cycle and one orb rotation.
        /// </summary>
        float SLEEP_SPEED = 1.5f;
        float ORB_SPEED = 0.5f;

        // timers for those things
        float buildTimer = 0;
        float sleepTimer = 0;
        float orbTimer = 0;

        // wheter or not the game should play sounds
        private static bool soundEffects = true;

        // constructor
        public Quary(Game g, Player Owner, Vector2 Pos)
        {
            // set references
            game = g;

            // set stats
            kind = Entity.Kind.Location;
            // owner is stored here before LoadContent runs, because LoadContent reads it to colour
            // the orb slots.
            owner = Owner;
            position = Pos;
            type = Type.Quary;

            // The quarry starts at full durability; Location.TakeDamage lowers hp and marks it
            // Dead at zero.
            hp = 5000;
            maxHp = 5000;

            // load some crap
            LoadContent();
        }

        // an exclusive load content
        public void LoadContent()
        {
            // load the hamburger
            orb = game.Content.Load<Texture2D>("Locations/Orb");
            orbSheet = game.Content.Load<Texture2D>("Locations/OrbSheet");
            orbRotateSheetBot = game.Content.Load<Texture2D>
                                        ("Locations/OrbRotateSheetBot");
            orbRotateSheetTop = game.Content.Load<Texture2D>
                                        ("Locations/OrbRotateSheetTop");

            quary1 = game.Content.Load<Texture2D>("Locations/Quary/Quary1");
            quary2 = game.Content.Load<Texture2D>("Locations/Quary/Quary2");
            quary3 = game.Content.Load<Texture2D>("Locations/Quary/Quary3");
            quary4 = game.Content.Load<Texture2D>("Locations/Quary/Quary4");

            quarySheet = game.Content.Load<Texture2D>
                                           ("Locations/Quary/QuarySheet");

            captureOrb = game.Content.Load<SoundEffect>
                                           ("Sounds/OrbCapture");

            captureSpire = game.Content.Load<SoundEffect>
                                           ("Sounds/SpireCapture");

            // An owned quarry starts with both slots in the owner's race, so both orbs show the
            // owner's colour until someone takes them.
            if (owner != null)
            {
                orbOwners[0] = owner.race;
                orbOwners[1] = owner.race;
            }

            // if not owned
            else
            {
                // Only the unowned case sets a sprite here; an owned quarry gets its sprite on the
                // first Update call.
                sprite = quary1;
                orbOwners[0] = Player.Race.None;
                orbOwners[1] = Player.Race.None;
            }
        }

        // mandatory update method
        public void Update(GameTime gt)
        {
            // building
            buildTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;

            // Clamping keeps the timer at exactly BUILD_TIME once it is reached, which the exact
            // comparison in GolemReady depends on; for example 59.99 plus a 16 ms frame gives
            // 60.006, which becomes 60.
            if (buildTimer >= BUILD_TIME) buildTimer = BUILD_TIME;

            // With BUILD_TIME at 60, this chain selects quary1 up to 15 s, quary2 up to 30 s,
            // quary3 up to 45 s and quary4 below 60 s; only the clamped value of exactly 60 ends
            // building.
            if (buildTimer <= BUILD_TIME / 4.0f)
            {
                building = true;
                sprite = quary1;
            }
            else if (buildTimer <= BUILD_TIME / 4.0f * 2.0f)
            {
                building = true;
                sprite = quary2;
            }
            else if (buildTimer <= BUILD_TIME / 4.0f * 3.0f)
            {
                building = true;
                sprite = quary3;
            }
            else if (buildTimer < BUILD_TIME)
            {
                building = true;
                sprite = quary4;
            }
            else
            {
                // Building is finished, so Location.Draw hands drawing to Drawzor; sprite is still
                // set because Drawzor and Me use its size.
                building = false;
                sprite = quary1;
            }

            // sleeping
            sleepTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;

            // Resetting to zero rather than subtracting the cycle length drops any leftover time,
            // so each cycle runs slightly longer than 1.5 s.
            if (sleepTimer >= SLEEP_SPEED) sleepTimer = 0;

            // orb rotating
            orbTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;

            // The orb rotation repeats every 0.5 s, and Drawzor splits this into three frames.
            if (orbTimer >= ORB_SPEED) orbTimer = 0;
        }

        // custom draw method
        public void Drawzor(SpriteBatch sp, Vector2 Offset)
        {
            // spritesheets
            Rectangle toDraw;

            // draw the back half of the orb
            if (orbRotateSheetBot != null && orbRotateSheetTop != null)
            {
                // Frames change at each third of ORB_SPEED; for example an orbTimer of 0.4 is
                // above 0.333, so the third frame, starting at two thirds of the sheet width, is
                // drawn.
                if (orbTimer > ORB_SPEED / 3.0f * 2.0f)
                    toDraw = new Rectangle(orbRotateSheetBot.Width / 3 * 2, 0,
                                            orbRotateSheetBot.Width / 3,
                                           orbRotateSheetBot.Height);

                else if (orbTimer > ORB_SPEED / 3.0f)
                    toDraw = new Rectangle(orbRotateSheetBot.Width / 3, 0,
                                            orbRotateSheetBot.Width / 3,
                                           orbRotateSheetBot.Height);

                else toDraw = new Rectangle(0, 0, orbRotateSheetBot.Width / 3,
                                            orbRotateSheetBot.Height);

                // draw it
                sp.Draw(orbRotateSheetBot, new Vector2(position.X +
                                                       Offset.X + 20,
                                                       position.Y + Offset.Y), 
                                                       toDraw,
                                                       OrbColor(0)); 
            }

            // draw da sheet
            if (sleepTimer > SLEEP_SPEED / 4.0f * 3.0f)
                toDraw = new Rectangle(quarySheet.Width / 4 * 3, 0,
                                       quarySheet.Width / 4, quarySheet.Height);

            else if (sleepTimer > SLEEP_SPEED / 4.0f * 2.0f)
                toDraw = new Rectangle(quarySheet.Width / 4 * 2, 0,
                                       quarySheet.Width / 4, quarySheet.Height);

            else if (sleepTimer > SLEEP_SPEED / 4.0f)
                toDraw = new Rectangle(quarySheet.Width / 4, 0,
                                       quarySheet.Width / 4, quarySheet.Height);

            else toDraw = new Rectangle(0, 0, quarySheet.Width / 4,
                                        quarySheet.Height);

            // draw it
            sp.Draw(quarySheet, new Vector2(position.X + Offset.X,
                                             position.Y + Offset.Y -
                                             (quarySheet.Height -
                                                sprite.Height)), toDraw,
                                                Color.White);

            // draw the front half of the orb
            if (orbRotateSheetBot != null && orbRotateSheetTop != null)
            {
                // This uses the same thresholds as the bottom half so both halves always show the
                // same rotation frame; both halves are tinted with slot 0's colour.
                if (orbTimer > ORB_SPEED / 3.0f * 2.0f)
                    toDraw = new Rectangle(orbRotateSheetTop.Width / 3 * 2, 0,
                                            orbRotateSheetTop.Width / 3,
                                           orbRotateSheetTop.Height);

                else if (orbTimer > ORB_SPEED / 3.0f)
                    toDraw = new Rectangle(orbRotateSheetTop.Width / 3, 0,
                                            orbRotateSheetTop.Width / 3,
                                           orbRotateSheetTop.Height);

                else toDraw = new Rectangle(0, 0, orbRotateSheetTop.Width / 3,
                                            orbRotateSheetTop.Height);

                // draw it
                sp.Draw(orbRotateSheetTop, new Vector2(position.X +
                                                       Offset.X + 20,
                                                       position.Y + Offset.Y), 
                                                       toDraw,
                                                       OrbColor(0)); 
            }
        }

        // did we finish this kipper?
        public bool GolemReady()
        {
            // Exact equality works only because Update clamps the timer; a capture in TakeOrb sets
            // it back to zero, so this stays false for another full build.
            if (buildTimer == BUILD_TIME) return true;
            else return false;
        }

        // returns a 50x50 box at the centre of the quarry
        public Rectangle MyCenter()
        {
            // The 50x50 box is centred on Me(), which takes its size from the current sprite.
            return new Rectangle(Me().Center.X - 25, Me().Center.Y - 25, 50, 50);
        }

        // returns the orb's little sprite
        public Texture2D Orb()
        {
            return orb;
        }

        // returns the colors of the orb
        public Color OrbColor(int i)
        {
            // Any race not listed, including None, maps to White, and DrawOrbs treats White as an
            // untaken slot.
            if (orbOwners[i] == Player.Race.Winter) return Color.Cyan;

            else if (orbOwners[i] == Player.Race.Autumn) return Color.OrangeRed;

            else if (orbOwners[i] == Player.Race.Spring) return Color.LimeGreen;

            else if (orbOwners[i] == Player.Race.Summer) return Color.Yellow;

            else return Color.White;
        }

        // take the orb the quarys
        public void TakeOrb(Player p)
        {
           // The owner can never take its own quarry's orbs. Taking compares races, not players,
           // so another player of an already recorded race cannot fill that slot again.
           if (owner != p)
           {
                // is the orb not the same as the attacker
               if (orbOwners[0] != p.race)
               {
                   orbOwners[0] = p.race;
                   // The first call by a new race fills slot 0 only, so a full capture needs two
                   // calls.
                   PlayCaptureOrb();
               }

                // is the other orb not the same as the attacker
               else if (orbOwners[1] != p.race)
               {
                   // This is reached only when slot 0 already holds the attacker's race. For
                   // example, starting from {None, None}, a Winter player's first call sets slot 0
                   // and the second reaches here.
                   orbOwners[1] = p.race;
                   PlayCaptureSpire();

                   // you're back in the spire, you took over the spire!
                   orbOwners[0] = Player.Race.None;
                   orbOwners[1] = Player.Race.None;

                   // Restarting the build timer puts the quarry back into its building animation
                   // and makes GolemReady false again.
                   buildTimer = 0;
                   sleepTimer = 0;

                   // owner itself is left unchanged; the captor is kept in master and signalled
                   // through captured.
                   master = p;
                   captured = true;
               }
           }
        }

        // draw the orbs atop the quarries
        public void DrawOrbs(SpriteBatch sp, Vector2 Offset, float timer)
        {
            // V2s
            Vector2 pos1 = new Vector2(position.X + spriteTop.Width / 10 + Offset.X,
                                       position.Y + spriteTop.Height / 10 + Offset.Y);
            // Orbs sit one tenth in from the edges of spriteTop; the right-hand orb is shifted
            // left by its own width so it stays inside the top. pos1 is the top-left orb and pos2
            // the top-right.
            Vector2 pos2 = new Vector2(position.X + spriteTop.Width / 10 * 9 - orb.Width + Offset.X,
                                       position.Y + spriteTop.Height / 10 + Offset.Y);
            Vector2 pos3 = new Vector2(position.X + spriteTop.Width / 10 + Offset.X,
                                       position.Y + spriteTop.Height / 10 * 9 - orb.Height + Offset.Y);
            Vector2 pos4 = new Vector2(position.X + spriteTop.Width / 10 * 9 - orb.Width + Offset.X,
                                       position.Y + spriteTop.Height / 10 * 9 - orb.Height + Offset.Y);

            // spritesheets
            Rectangle toDraw;

            // draw with correct animaiton
            if (timer > (6.0f/7.0f))
                toDraw = new Rectangle(orbSheet.Width / 7 * 6, 0,
                                       orbSheet.Width / 7, orbSheet.Height);

            else if (timer > (5.0f / 7.0f))
                toDraw = new Rectangle(orbSheet.Width / 7 * 5, 0,
                                       orbSheet.Width / 7, orbSheet.Height);

            else if (timer > (4.0f / 7.0f))
                toDraw = new Rectangle(orbSheet.Width / 7 * 4, 0,
                                       orbSheet.Width / 7, orbSheet.Height);

            else if (timer > (3.0f / 7.0f))
                toDraw = new Rectangle(orbSheet.Width / 7 * 3, 0,
                                       orbSheet.Width / 7, orbSheet.Height);

            else if (timer > (2.0f / 7.0f))
                toDraw = new Rectangle(orbSheet.Width / 7 * 2, 0,
                                       orbSheet.Width / 7, orbSheet.Height);

            else if (timer > (1.0f / 7.0f))
                toDraw = new Rectangle(orbSheet.Width / 7, 0,
                                       orbSheet.Width / 7, orbSheet.Height);

            else toDraw = new Rectangle(0, 0, orbSheet.Width / 7,
                                        orbSheet.Height);

            // draw the orbs
           if (OrbColor(0) != Color.White) sp.Draw(orbSheet, pos1, toDraw,
                                                   OrbColor(0));

           else sp.Draw(orb, pos1, OrbColor(0));


           // The second orb shows slot 1, which a capture attempt fills only after slot 0.
           if (OrbColor(1) != Color.White) sp.Draw(orbSheet, pos2, toDraw,
                                                   OrbColor(1));

           else sp.Draw(orb, pos2, OrbColor(1));
        }

        // play the orb is captured sound
        private void PlayCaptureOrb()
        {
            // soundEffects is static, so ToggleSound mutes or unmutes every quarry at once.
            if (soundEffects) captureOrb.Play();
        }

        // play the spire is captured sound
        private void PlayCaptureSpire()
        {
            if (soundEffects) captureSpire.Play();
        }

        // toggles whether sound effects will play
        public static void ToggleSound()
        {
            soundEffects = !soundEffects;
        }
    }
}
