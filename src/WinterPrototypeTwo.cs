/*
 * Sets up a melee unit named Labrynth: the constructor writes fixed stats into inherited Unit
 * fields, faces it upward, then loads its textures and spawn sound and plays the sound.
 * LoadContent loads the still, move, attack and ghost sheets and derives the collision box from
 * the base sprite after loading it.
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
    public class WinterPrototypeTwo : Unit
    {
        public WinterPrototypeTwo(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;

            position = pos;

            myHealthBar = new HealthBar(game);

            name = "Labrynth";
            // Health starts full at 90 of 90.
            hp = maxHp = 90;
            damage = 35;
            speed = 1.8f;
            attackSpeed = 1.5f;
            // agroRange of 400 and turnRate of 0.12 are the highest values among the unit types
            // here. The others use 350 and 0.05 or less.
            agroRange = 400;
            turnRate = 0.12f;
            // This is the only Melee unit here, yet it still sets projectile speed, color and
            // sprite.
            attackType = AttackType.Melee;
            possessedDamage = 18;
            possessedRange = 70;
            possessedSpeed = 2.3f;
            projectileSpeed = 7f;
            projectileColor = Color.Yellow;
            range = 70;

            // -π/2 points along (0, -1), which is up on a screen where Y grows downward.
            rotation = (float)-Math.PI / 2;

            // spawn is assigned inside LoadContent, so that call comes before PlaySpawnSound.
            LoadContent();
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/WinterProto2");
            possessedSprite = game.Content.Load<Texture2D>("Units/WinterProto2Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/WinterProto2Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/WinterProto2ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/WinterProto2StillSheet");
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/InvisiBullet");

            pixel = game.Content.Load<Texture2D>("pixel");

            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The collision box is the full width by three quarters of the height. A 64×64 sprite
            // gives 64×48.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;

        }

    }
}
