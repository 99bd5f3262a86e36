/*
 * Defines Sol, a fast unit with little health that deals area damage. The constructor takes the
 * starting stance from the caller, sets the inherited Unit stats, loads its textures and the
 * generic spawn sound, and then calls PlaySpawnSound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Four_Corners
{
    public class SummerPrototypeTwo : Unit
    {
        public SummerPrototypeTwo(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            // Unlike GolemOne, which always starts on Guard, the starting stance is passed in as
            // Mission.
            stance = Mission;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(game);
            name = "Sol";
            hp = 70;
            maxHp = 70;
            damage = 25;
            speed = 2.4f;
            attackSpeed = 1.5f;
            agroRange = 350f;
            turnRate = 0.05f;
            // This area attack has a normal range of 50, shorter than its possessed range of 70.
            attackType = AttackType.AOE;
            possessedDamage = 8;
            possessedRange = 70f;
            possessedSpeed = 2.9f;
            projectileSpeed = 4f;
            projectileColor = Color.White;
            range = 50f;
            rotation = MathHelper.PiOver2 * -1f;
            // LoadContent must run before PlaySpawnSound because the spawn effect is only assigned
            // there.
            LoadContent();
            PlaySpawnSound();
        }

        /// <summary>
        /// Called once from the constructor; content must load before collisionSize is derived
        /// from the sprite.
        /// </summary>
        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/SummerProto2");
            possessedSprite = game.Content.Load<Texture2D>("Units/SummerProto2Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/SummerProto2Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/SummerProto2ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/SummerProto2StillSheet");
            // The death animation uses the shared GhostSheet rather than a sheet specific to this
            // unit.
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Ray");
            pixel = game.Content.Load<Texture2D>("pixel");
            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
            // The unit uses the generic spawn sound, where the golem loads its own.
            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");
            // The collision box uses the sprite's full width and three quarters of its height, so
            // a 64 by 64 sprite gives 64 by 48; it therefore has to follow the sprite load.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;
        }
    }
}
