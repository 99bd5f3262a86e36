/*
 * Sets up an area-attack unit named Sensei: the constructor writes fixed stats into inherited Unit
 * fields, faces the unit upward, then loads textures and the spawn sound before playing it.
 * LoadContent sizes the collision box from the sprite after loading it.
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
    public class SpringPrototypeThree : Unit
    {
        public SpringPrototypeThree(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;

            position = pos;

            myHealthBar = new HealthBar(game);

            name = "Sensei";
            // Health starts at its maximum of 80.
            hp = maxHp = 80;
            damage = 10;
            speed = 1.8f;
            attackSpeed = 0.3f;
            agroRange = 350;
            turnRate = 0.05f;
            // This unit uses AttackType.AOE, while the other unit types here use Range or Melee.
            attackType = AttackType.AOE;
            possessedDamage = 17;
            possessedRange = 70;
            possessedSpeed = 2.3f;
            projectileSpeed = 4f;
            projectileColor = Color.White;
            range = 50;

            // -π/2 points along (0, -1), which is up the screen because Y grows downward.
            rotation = (float)-Math.PI / 2;

            // LoadContent runs before PlaySpawnSound so the spawn field is already assigned.
            LoadContent();
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            // This method assigns no stillSheet, unlike the Witch, Hoplite and Labrynth loaders.
            sprite = game.Content.Load<Texture2D>("Units/SpringProto3");
            possessedSprite = game.Content.Load<Texture2D>("Units/SpringProto3Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/SpringProto3Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/SpringProto3ASheet");
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Wave");

            pixel = game.Content.Load<Texture2D>("pixel");

            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The collision box is the full sprite width by 75% of its height. A 48×64 sprite
            // gives 48×48.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;


        }

    }
}
