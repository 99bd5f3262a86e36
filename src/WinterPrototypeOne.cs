/*
 * Defines the "Viking", the only ranged unit in this document, as a Unit subclass. It uses
 * AttackType.Range, a Spear projectile texture and a projectile speed of 3, against 7 for the two
 * melee types. The constructor sets fixed stats, loads content and then plays the spawn sound, in
 * the same order the other unit types use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
 
namespace Four_Corners
{
    public class WinterPrototypeOne : Unit
    {
 
        public WinterPrototypeOne(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(game);
 
            name = "Viking";
            hp = 70;
            maxHp = 70;
            // It hits for 30, the highest damage here, but possessedDamage drops to 12.
            damage = 30;
            speed = 2f;
            attackSpeed = 1.3f;
            agroRange = 350;
            turnRate = 0.05f;
            attackType = AttackType.Range;
 
            possessedDamage = 12;
            possessedRange = 60f;
            possessedSpeed = 2.5f;
            projectileSpeed = 3f;
            projectileColor = Color.White;
 
            range = 60f;
 
            rotation = (float)(-Math.PI / 2);
 
            LoadContent();
            PlaySpawnSound();
        }
 
        public void LoadContent()
        {
            // The collision size below is derived from this sprite, so it has to be loaded before
            // the last two lines.
            sprite = game.Content.Load<Texture2D>("Units/WinterProto1");
            possessedSprite = game.Content.Load<Texture2D>("Units/WinterProto1Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/WinterProto1Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/WinterProto1ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/WinterProto1StillSheet");
 
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
 
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Spear");
 
            pixel = game.Content.Load<Texture2D>("pixel");
 
            // Load Runes
            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
 
            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");
 
            // The height is taken at three quarters, so a 48-pixel-tall sprite gives a collision
            // height of 36.
            collisionSize.X = (float)sprite.Width;
            collisionSize.Y = (float)(sprite.Height * 0.75);
        }
 
    }
}
