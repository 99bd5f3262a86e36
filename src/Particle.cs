/*
 * Holds one pooled sprite particle that moves at a constant velocity, changes size by a fixed
 * factor in steps, and reports whether its lifetime has run out. Initialize resets every field so
 * an expired particle can be reused. Until Initialize is first called, lifeTime and timeSinceStart
 * are both zero, so IsActive returns false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    public class Particle
    {
        Texture2D sprite;
        Game game;

        public Vector2 position;
        public Vector2 velocity;

        public float scale;
        public Vector2 size;

        float timeSinceStart;
        float lifeTime;

        float scaleTimer = 0;
        public Particle()
        {

        }

        public void Initialize(Vector2 Position, Vector2 Velocity, float Scale, float LifeTime, Texture2D Sprite, Game Game)
        {
            game = Game;
            lifeTime = LifeTime;
            sprite = Sprite;
            position = Position;
            velocity = Velocity;
            scale = Scale;

            size.X = sprite.Width;
            size.Y = sprite.Height;

            scaleTimer = 0;
            timeSinceStart = 0;
        }

        public void Update(float time)
        {
            timeSinceStart += time;

            position += velocity * time;
            scaleTimer += time;
            // At most one scaling step happens per call, and leftover time is discarded. With
            // 0.016 s frames, a step fires every seventh frame, at 0.112 s.
            if (scaleTimer > .1)
            {
                size.X *= scale;
                size.Y *= scale;
                scaleTimer = 0;
            }
        }

        public bool IsActive()
        {
            if (timeSinceStart < lifeTime)
                return true;
            else
                return false;
        }
    }
}
