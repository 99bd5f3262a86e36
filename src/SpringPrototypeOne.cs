/*
 * Defines the melee unit named "Samurai" as a Unit subclass. The constructor fills the inherited
 * fields with fixed stats, calls LoadContent to fetch its textures and spawn sound, and only then
 * calls PlaySpawnSound, so the spawn sound is already assigned. LoadContent also sets
 * collisionSize from the loaded sprite, so the sprite has to be loaded before those last lines
 * run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
 
namespace Four_Corners
{
    public class SpringPrototypeOne : Unit
    {
 
        /// <summary>
        /// Owner, position and stance come from the arguments and every other stat is a constant.
        /// Unlike the other two unit types in this document, it never assigns a stillSheet.
        /// </summary>
        public SpringPrototypeOne(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(game);
 
            name = "Samurai";
            hp = 50;
            maxHp = 50;
            damage = 15;
            speed = 2f;
            attackSpeed = 0.8f;
            agroRange = 350;
            turnRate = 0.05f;
            attackType = AttackType.Melee;
 
            possessedDamage = 14;
            possessedRange = 45f;
            possessedSpeed = 2.5f;
            projectileSpeed = 7f;
            projectileColor = Color.Pink;
 
            range = 45;
 
            rotation = (float)(-Math.PI / 2);
 
            LoadContent();
            PlaySpawnSound();
        }
 
        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/SpringProto1");
            possessedSprite = game.Content.Load<Texture2D>("Units/SpringProto1Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/SpringProto1Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/SpringProto1ASheet");
 
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
 
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/InvisiBullet");
 
            pixel = game.Content.Load<Texture2D>("pixel");
 
            // Load Runes
            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
 
            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");
 
            // The width is used whole and the height at three quarters, so a 64 by 64 sprite gives
            // a 64 by 48 collision box.
            collisionSize.X = (float)sprite.Width;
            collisionSize.Y = (float)(sprite.Height * 0.75);
        }
 
    }
}
