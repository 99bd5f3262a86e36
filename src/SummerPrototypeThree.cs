/*
 * Defines the "Colossus" melee unit as a Unit subclass, the sturdiest in this document at 140 hit
 * points. Its constructor sets fixed stats, and then LoadContent fetches its sprites, sheets,
 * runes and spawn sound through game.Content. PlaySpawnSound is called only after that, so the
 * spawn sound is already assigned.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
 
namespace Four_Corners
{
    public class SummerPrototypeThree : Unit
    {
 
        /// <summary>
        /// game is assigned first because both the HealthBar and LoadContent rely on it, and
        /// LoadContent reads game.Content.
        /// </summary>
        public SummerPrototypeThree(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(game);
 
            name = "Colossus";
            hp = 140;
            maxHp = 140;
            damage = 25;
            speed = 2.4f;
            attackSpeed = 1f;
            agroRange = 400;
            turnRate = 0.05f;
            attackType = AttackType.Melee;
 
            possessedDamage = 19;
            possessedRange = 60f;
            possessedSpeed = 2.9f;
            projectileSpeed = 7f;
            projectileColor = Color.Gold;
 
            range = 60f;
 
            rotation = (float)(-Math.PI / 2);
 
            LoadContent();
            PlaySpawnSound();
        }
 
        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/SummerProto3");
            possessedSprite = game.Content.Load<Texture2D>("Units/SummerProto3Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/SummerProto3Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/SummerProto3ASheet");
            // Loads a stillSheet, which the Spring unit type does not load.
            stillSheet = game.Content.Load<Texture2D>("Units/SummerProto3StillSheet");
 
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
 
            // This melee unit still gets a projectile sprite, to go with the projectileSpeed and
            // projectileColor set in the constructor.
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/InvisiBullet");
 
            pixel = game.Content.Load<Texture2D>("pixel");
 
            // Load Runes
            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
 
            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");
 
            // The height uses a 0.75 factor, so an 80-pixel-tall sprite gives a 60-pixel collision
            // height. The sprite must be loaded above this line, because sprite.Width and
            // sprite.Height are read here.
            collisionSize.X = (float)sprite.Width;
            collisionSize.Y = (float)(sprite.Height * 0.75);
        }
 
    }
}
