/*
 * Defines a Unit with fixed stats and its own textures. The constructor fills the inherited
 * fields, then calls LoadContent and then PlaySpawnSound; spawn is assigned only in LoadContent,
 * which comes first. LoadContent also derives collisionSize from the loaded sprite's dimensions,
 * so the sprite has to load before that assignment.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    public class WinterPrototypeThree : Unit
    {
        public WinterPrototypeThree(Game g, Player Owner, Vector2 pos, Stance Mission)
        {
            game = g;

            kind = Kind.Unit;

            stance = Mission;

            owner = Owner;

            position = pos;

            myHealthBar = new HealthBar(game);

            name = "Fenrir";
            // hp starts equal to maxHp, so the unit spawns at full health.
            hp = 125;
            maxHp = 125;
            damage = 30;
            speed = 1.8f;
            attackSpeed = 1.5f;
            agroRange = 400;
            turnRate = .01f;
            attackType = AttackType.Range;
            // Stats used while the unit is possessed, kept separate from the normal damage, range
            // and speed.
            possessedDamage = 10;
            possessedRange = 100;
            possessedSpeed = 2.3f;
            projectileSpeed = 4.0f;
            projectileColor = Color.Azure;

            range = 100;

            // Initial facing is -π/2 radians, a quarter turn.
            rotation = -MathHelper.PiOver2;

            LoadContent();

            PlaySpawnSound();
        }

        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/WinterProto3");
            possessedSprite = game.Content.Load<Texture2D>("Units/WinterProto3Pos");
            moveSheet = game.Content.Load<Texture2D>("Units/WinterProto3Sheet");
            attackSheet = game.Content.Load<Texture2D>("Units/WinterProto3ASheet");
            stillSheet = game.Content.Load<Texture2D>("Units/WinterProto3StillSheet");
            // The dead animation uses the generic GhostSheet rather than a WinterProto3 asset.
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");

            projectileSprite = game.Content.Load<Texture2D>("Projectiles/Fuz");

            pixel = game.Content.Load<Texture2D>("pixel");

            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // Collision width matches the sprite width exactly.
            collisionSize.X = sprite.Width;
            // The collision box is only three quarters of the sprite height, so the top quarter of
            // the sprite does not collide.
            collisionSize.Y = sprite.Height * .75f;
        }
    }
}
