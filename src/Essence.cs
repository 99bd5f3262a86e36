using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    //Essence class
    //Instead of entering a possessedstate, the essence enters an 'isEssence' flag
    public class Essence : Unit
    {
        /// <summary>
        /// An Essence never attacks: it deals 0 damage with attack type None. When possessed its
        /// speed is 2.
        /// </summary>
        public Essence(Game g, Player Owner, Vector2 pos, Unit.Stance Mission)
        {
            #region attributes
            this.game = g;
            this.kind = Entity.Kind.Unit;
            owner = Owner;
            position = pos;
            myHealthBar = new HealthBar(this.game);
            this.name = "Essence";

            // The flag never changes after spawn; GlobalAssault, GlobalGuard and GlobalSuicide
            // skip units with it set.
            isEssence = true; //set this at spawn, since it's a permanent flag

            this.hp = 40;
            this.damage = 0;
            this.range = 10;
            this.attackSpeed = 0.5f;
            this.maxHp = 40;
            this.speed = 1f;
            this.attackType = AttackType.None; //None: the essence never attacks

            this.possessedSpeed = 2;

            stance = Mission;

            rotation = -MathHelper.PiOver2; //Same as the range unit--ie:  this unit is flawed in that his sprite is pointing up,
            // but he's 'moving' left.  So his initial rotation must be -90 degrees to account for this, since 
            // our unit rotate method is oriented to the right.
            #endregion

            LoadContent();
            // The spawn sound is played only after LoadContent, because it needs the sound loaded
            // there.
            PlaySpawnSound();
        }

        public void LoadContent()
        {
            sprite = game.Content.Load<Texture2D>("Units/Essence");
            possessedSprite = game.Content.Load<Texture2D>("Units/EssencePos");
            deadSheet = game.Content.Load<Texture2D>("Units/GhostSheet");
            pixel = game.Content.Load<Texture2D>("pixel");
            winterRune = game.Content.Load<Texture2D>("Units/WinterRune");
            autumnRune = game.Content.Load<Texture2D>("Units/AutumnRune");
            springRune = game.Content.Load<Texture2D>("Units/SpringRune");
            summerRune = game.Content.Load<Texture2D>("Units/SummerRune");
            this.spawn = game.Content.Load<SoundEffect>("Sounds/Spawn/essence spawn");

            // As for the archer, the box spans the full width and three quarters of the height.
            collisionSize.X = sprite.Width;
            collisionSize.Y = (float)sprite.Height * .75f;
        }
    }
}
