using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    //Autumn prototype ranged unit
    public class AutumnPrototypeOne : Unit
    {
        /// <summary>
        /// Archer values: 40 hp, 15 damage at range 110, spotting enemies from 350. When possessed
        /// it keeps the same damage and range but moves at 3.
        /// </summary>
        public AutumnPrototypeOne(Game g, Player Owner, Vector2 pos, Unit.Stance Mission)
        {
            #region attributes
            this.game = g;
            this.kind = Entity.Kind.Unit;
            this.stance = Mission;
            this.owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(this.game);
            this.name = "Archer";

            this.hp = 40;
            this.maxHp = 40;
            this.damage = 15;
            this.speed = 2.5f;
            this.attackSpeed = 0.5f;
            this.agroRange = 350;
            this.turnRate = 0.05f;
            this.attackType = AttackType.Range;

            this.possessedDamage = 15;
            this.possessedRange = 110;
            this.possessedSpeed = 3;

            this.projectileSpeed = 3;
            this.projectileColor = Color.White;

            // The sprite faces up while the rotate code treats right as angle zero, so the
            // starting angle is set to minus 90 degrees.
            rotation = -MathHelper.PiOver2; //This unit is slightly flawed in that his sprite is pointing up, 
            // but he's 'moving' left.  So his initial rotation must be -90 degrees to account for this, since 
            // our unit rotate method is oriented to the right.

            this.range = 110;
            #endregion

            // The content must be loaded before collisionSize is derived from the sprite; the
            // spawn sound is played from the constructor, so every construction is heard.
            LoadContent();
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            this.sprite = game.Content.Load<Texture2D>("Units/AutumnProto1");
            this.possessedSprite = game.Content.Load<Texture2D>("Units/AutumnProto1Pos");
            this.moveSheet = game.Content.Load<Texture2D>("Units/AutumnProto1Sheet");
            this.attackSheet = game.Content.Load<Texture2D>("Units/AutumnProto1ASheet");
            this.deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            this.projectileSprite = game.Content.Load<Texture2D>("Projectiles/Arrow");
            this.pixel = game.Content.Load<Texture2D>("pixel");
            this.winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            this.autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            this.springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            this.summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
            this.spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/spawn");

            // The collision box covers the full width but only the bottom three quarters of the
            // height; for example, a 40 by 64 sprite gives a 40 by 48 box.
            collisionSize.X = sprite.Width;
            collisionSize.Y = (float)sprite.Height * .75f;
        }
    }
}
