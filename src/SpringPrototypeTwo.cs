/*
 * Sets up a unit named Ninja: the constructor writes fixed stats into inherited Unit fields, faces
 * the unit upward, then loads its textures and spawn sound before playing the sound. LoadContent
 * computes the collision size from the base sprite, so the sprite must load first.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace Four_Corners
{
    /// <summary>
    /// Ninja unit, ranged. It loads no still sheet.
    /// </summary>
    public class SpringPrototypeTwo : Unit
    {
        public SpringPrototypeTwo(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;

            position = pos;

            myHealthBar = new HealthBar(game);

            name = "Ninja";
            // Health starts full at 60 of 60.
            hp = maxHp = 60;
            damage = 20;
            speed = 2f;
            attackSpeed = 0.5f;
            agroRange = 350;
            // A turnRate of 0.02 is the lowest among the unit types here, which use 0.05 or 0.12.
            turnRate = 0.02f;
            attackType = AttackType.Range;
            possessedDamage = 20;
            possessedRange = 70;
            possessedSpeed = 2.5f;
            projectileSpeed = 4f;
            projectileColor = Color.White;
            // Range equals possessedRange at 70, so that value is the same in both states.
            range = 70;

            // -π/2 gives the direction (0, -1), which is up on a screen where Y grows downward.
            rotation = (float)-Math.PI / 2;

            // LoadContent must run before PlaySpawnSound, because it is where spawn is assigned.
            LoadContent();
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/SpringProto2");
            possessedSprite = game.Content.Load<Texture2D>("Units/SpringProto2Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/SpringProto2Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/SpringProto2ASheet");
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Star");

            pixel = game.Content.Load<Texture2D>("pixel");

            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The box is the sprite width by three quarters of the sprite height. For example,
            // 40×60 becomes 40×45.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;

        }

    }
}
