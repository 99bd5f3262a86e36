/*
 * Sets up a ranged unit: the constructor writes fixed stats into the fields it inherits from Unit,
 * points the unit upward, then calls LoadContent for its textures and spawn sound before playing
 * that sound. LoadContent also derives the collision box from the base sprite, so the sprite has
 * to load before the size is computed.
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
    public class AutumnPrototypeTwo : Unit
    {
        public AutumnPrototypeTwo(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;
            kind = Kind.Unit;
            stance = Mission;
            owner = Owner;

            position = pos;

            myHealthBar = new HealthBar(game);

            name = "Witch";
            // Assigning hp and maxHp in one statement starts the unit at full health, 60 of 60.
            hp = maxHp = 60;
            damage = 5;
            speed = 2.3f;
            attackSpeed = 0.1f;
            agroRange = 350;
            turnRate = 0.05f;
            attackType = AttackType.Range;
            possessedDamage = 25;
            possessedRange = 60;
            possessedSpeed = 2.8f;
            projectileSpeed = 2f;
            projectileColor = Color.Crimson;
            range = 60;

            // An angle of -π/2 gives the direction (cos, sin) = (0, -1). Since screen Y grows
            // downward, that direction points up the screen.
            rotation = (float)-Math.PI / 2;

            // LoadContent runs before PlaySpawnSound so the spawn field and the textures are
            // assigned before the unit is used.
            LoadContent();
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/AutumnProto2");
            possessedSprite = game.Content.Load<Texture2D>("Units/AutumnProto2Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/AutumnProto2Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/AutumnProto2ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/AutumnProto2StillSheet");
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Bubble");

            pixel = game.Content.Load<Texture2D>("pixel");

            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The collision box uses the full sprite width but only three quarters of its height.
            // For example, a 64×64 sprite gives a 64×48 box.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;

        }

    }
}
