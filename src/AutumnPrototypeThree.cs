/*
 * Builds the Autumn unit named "Blackguard". The constructor fills the inherited Unit fields with
 * fixed stats and takes its game, owner, position and stance from the caller. It then calls
 * LoadContent, which loads the unit's textures and spawn sound and sizes its collision box, and
 * only after that calls PlaySpawnSound. LoadContent assigns spawn, so that order leaves the sound
 * set when PlaySpawnSound runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Four_Corners
{
    public class AutumnPrototypeThree : Unit
    {
        public AutumnPrototypeThree(Game g, Player Owner, Vector2 pos, Unit.Stance Mission)
        {
            game = g;
            kind = Entity.Kind.Unit;
            stance = Mission;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(game);
            name = "Blackguard";
            this.hp = 95;
            this.maxHp = 95;
            this.damage = 20;
            this.speed = 2.4f;
            this.attackSpeed = 0.8f; // seconds between attacks
            this.agroRange = 350f;
            this.turnRate = 0.05f;
            this.attackType = AttackType.Melee;
            this.possessedDamage = 19;
            this.possessedRange = 60;
            this.possessedSpeed = 2.9f;
            this.projectileSpeed = 7f;
            this.projectileColor = Color.Black;
            // range and possessedRange are both 60, so possession does not change reach. Possessed
            // damage falls from 20 to 19 and speed rises from 2.4 to 2.9.
            this.range = 60;
            // The unit starts at a rotation of -π/2 radians, a quarter turn.
            this.rotation = -(float)Math.PI / 2;

            LoadContent();
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            this.sprite = game.Content.Load<Texture2D>("Units/AutumnProto3");
            this.possessedSprite = game.Content.Load<Texture2D>("Units/AutumnProto3Pos");
            this.moveSheet = game.Content.Load<Texture2D>("Units/AutumnProto3Sheet");
            this.attackSheet = game.Content.Load<Texture2D>("Units/AutumnProto3ASheet");
            this.stillSheet = game.Content.Load<Texture2D>("Units/AutumnProto3StillSheet");
            // The dead sheet is GhostSheet, not one of the AutumnProto3 sheets.
            this.deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");

            this.projectileSprite = game.Content.Load<Texture2D>("Projectiles/InvisiBullet");

            this.pixel = game.Content.Load<Texture2D>("pixel");
            this.winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            this.autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            this.springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            this.summerRune = game.Content.Load<Texture2D>("Units/SummerRune");

            this.spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The box is as wide as the still sprite but only three quarters as tall: a 40×48
            // sprite gives a 40×36 box. It reads sprite, so it must follow the load above.
            collisionSize.X = sprite.Width;
            collisionSize.Y = sprite.Height * 0.75f;
        }
    }
}
