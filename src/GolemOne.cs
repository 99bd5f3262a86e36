/*
 * Defines the golem, a slow, sturdy, ranged unit. The constructor fills the inherited Unit fields
 * with fixed stats, starts it in Guard stance at a rotation of minus a quarter turn (-π/2
 * radians), loads its textures and spawn sound, and then calls PlaySpawnSound.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Four_Corners
{
    class GolemOne : Unit
    {
        public GolemOne(Game g, Player Owner, Vector2 pos)
        {
            game = g;
            kind = Kind.Unit;
            // The stance is always Guard here, while SummerPrototypeTwo takes its starting stance
            // from the caller.
            stance = Stance.Guard;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(game);
            name = "Golem";
            hp = 230;
            maxHp = 230;
            damage = 60;
            speed = 1.2f;
            attackSpeed = 2;
            agroRange = 400f;
            turnRate = 0.05f;
            // A ranged attack goes with the projectile settings below: a Boulder sprite moving 3
            // units per update, tinted white.
            attackType = AttackType.Range;
            possessedDamage = 15;
            possessedRange = 110f;
            possessedSpeed = 1.8f;
            projectileSpeed = 3f;
            projectileColor = Color.White;
            // The normal range of 110 equals possessedRange, so only damage (60 against 15) and
            // speed (1.2 against 1.8) differ between the two stat sets.
            range = 110f;
            rotation = MathHelper.PiOver2 * -1f;
            // The spawn sound effect is only loaded inside LoadContent, so PlaySpawnSound is
            // called after it.
            LoadContent();
            PlaySpawnSound();
        }

        /// <summary>
        /// Called once from the constructor; content must load before collisionSize is derived
        /// from the sprite.
        /// </summary>
        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/Golem1Pos");
            // The possessed sprite loads the same asset as the normal sprite.
            possessedSprite = game.Content.Load<Texture2D>("Units/Golem1Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/Golem1Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/Golem1ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/Golem1StillSheet");
            deadSheet = game.Content.Load<Texture2D>("Units/Golem1DSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Boulder");
            pixel = game.Content.Load<Texture2D>("pixel");
            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/golem spawn");
            // The golem loads two orb rotation sheets from the Locations folder, which
            // SummerPrototypeTwo does not load.
            orbRotateSheetBot = game.Content.Load<Texture2D>("Locations/OrbRotateSheetBot");
            orbRotateSheetTop = game.Content.Load<Texture2D>("Locations/OrbRotateSheetTop");
            // Collision is based on the full width and the bottom 75 percent of the sprite height, so
            // sprite must be loaded before this line.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;
        }
    }
}
