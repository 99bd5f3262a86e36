/*
 * Sets up a ranged unit named Hoplite: the constructor writes fixed stats into inherited Unit
 * fields, faces it upward, loads textures and the spawn sound, then plays that sound. LoadContent
 * loads a still sheet along with the move, attack and ghost sheets, and sizes the collision box
 * from the base sprite.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace Four_Corners
{
    public class SummerPrototypeOne : Unit
    {
        public SummerPrototypeOne(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;

            owner = Owner;

            position = pos;

            myHealthBar = new HealthBar(game);

            name = "Hoplite";
            // hp and maxHp are assigned together, so the unit spawns at full health of 65.
            hp = maxHp = 65;
            speed = 2.3f;
            damage = 20;
            attackSpeed = 1;
            agroRange = 350;
            turnRate = .05f;
            attackType = AttackType.Range;
            // possessedDamage of 10 is half the normal damage of 20, unlike most units here, where
            // the possessed value is higher.
            possessedDamage = 10;
            possessedRange = 55;
            possessedSpeed = 2.8f;
            projectileSpeed = 4f;
            projectileColor = Color.Gold;
            range = 55;

            // -π/2 gives the direction (0, -1), which faces up the screen.
            rotation = (float)-Math.PI / 2;

            // LoadContent assigns spawn, so it must run before PlaySpawnSound.
            LoadContent();
            PlaySpawnSound();
        }


        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/SummerProto1");
            possessedSprite = game.Content.Load<Texture2D>("Units/SummerProto1Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/SummerProto1Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/SummerProto1ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/SummerProto1StillSheet");
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Ray");

            pixel = game.Content.Load<Texture2D>("pixel");

            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The collision height is 75% of the sprite height and the width is full. For example,
            // a 64×80 sprite gives a 64×60 box.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;

        }

    }
}
