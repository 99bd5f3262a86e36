/*
 * Draws a season-specific aura around a point, chosen by an exact, case-sensitive season string
 * given at construction. Summer and Autumn pulse a single texture by scaling it from a timer:
 * Summer grows from nothing to full size, and Autumn shrinks from full size to nothing. Spring and
 * Winter run a fixed pool of Particle objects. On each spawn interval, Update takes one particle
 * from the free queue, advances the active ones and returns expired ones to the queue, and Draw
 * paints the active ones. Update runs before Draw within a frame so the timers and particles are
 * current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    public class AuraEffect
    {
        /// <summary>
        /// Climbs from 0 toward summerMaxTime seconds, then wraps to 0; Draw uses
        /// summerTimer/summerMaxTime as the aura's scale.
        /// </summary>
        float summerTimer = 0;
        float summerMaxTime;

        /// <summary>
        /// Counts down from autumnMaxTime until it drops below zero, then refills; the constructor
        /// starts it at the maximum, so the Autumn aura first appears at full size.
        /// </summary>
        float autumnTimer = 0;
        float autumnMaxTime;

        /// <summary>
        /// Last position passed to Update; InitializeParticle scatters new particles around it.
        /// </summary>
        Vector2 Position;
        public Vector2 origin;

        Texture2D sprite;
        Texture2D winterAuraSprite;//for the winter auras.

        Game game;

        /// <summary>
        /// Only Spring and Winter create these collections; Summer and Autumn leave them null and
        /// only reach branches that never touch them.
        /// </summary>
        List<Particle> particles;
        Queue<Particle> freeParticles;

        /// <summary>
        /// Tracks how many particles sit in freeParticles. It starts equal to the pool size because
        /// Initialize queues every particle; Update decrements it on each dequeue and increments it
        /// on each return.
        /// </summary>
        int springMaxParticles = 5;
        int springFreeParticleCount = 5;

        /// <summary>
        /// Seconds between spawn attempts. With five particles, a 0.5 s interval and a 3 s
        /// lifetime, the pool runs dry after the fifth spawn, and attempts made while it is empty
        /// are skipped.
        /// </summary>
        float springSpawnTime = .5f;

        /// <summary>
        /// With fifteen particles, a 0.2 s interval and a 2 s lifetime, about ten flakes are alive
        /// at once at a steady frame rate, leaving spares in the queue.
        /// </summary>
        int winterMaxParticles = 15;
        int winterFreeParticleCount = 15;

        float winterSpawnTime = .2f;

        /// <summary>
        /// Shared by the Spring and Winter branches; an instance runs only one season, so the two
        /// never compete for it.
        /// </summary>
        float spawnTimer = 0;

        System.Random randomGen = new System.Random();

        string season = "";

        public AuraEffect(Game g, string Season)
        {
            game = g;
            season = Season;

            summerMaxTime = 1.5f;

            autumnMaxTime = 2f;
            autumnTimer = autumnMaxTime;


            Initialize();
        }

        public void Initialize()
        {
            // A season string matching none of the four branches loads nothing and leaves sprite
            // null.
            if (season == "Summer")
            {
                sprite = game.Content.Load<Texture2D>("Auras/SummerAura1");
            }
            else if (season == "Autumn")
            {
                sprite = game.Content.Load<Texture2D>("Auras/AutumnAura1");
            }
            else if (season == "Spring")
            {
                sprite = game.Content.Load<Texture2D>("Auras/SpringAura1");

                particles = new List<Particle>();
                freeParticles = new Queue<Particle>();

                //fills the particles lists with the maximum number.
                for (int i = 0; i < springMaxParticles; i++)
                {
                    particles.Add(new Particle());
                }

                // Every new particle starts in the free queue; a fresh Particle is inactive
                // because its lifetime and elapsed time are both zero.
                foreach (Particle p in particles)
                    freeParticles.Enqueue(p);
            }
            else if (season == "Winter")
            {
                sprite = game.Content.Load<Texture2D>("Weather/SnowFlake");

                winterAuraSprite = game.Content.Load<Texture2D>("Auras/WinterAura1");

                particles = new List<Particle>();
                freeParticles = new Queue<Particle>();

                //fills the particles lists with the maximum number.
                for (int i = 0; i < winterMaxParticles; i++)
                {
                    particles.Add(new Particle());
                }

                foreach (Particle p in particles)
                    freeParticles.Enqueue(p);
            }
        }

        public void Update(GameTime time, Vector2 pos)
        {
            Position = pos;
            //this size mesaurement is to determine how large to draw the graphic
            //effect.
            if (season == "Summer")
            {
                // ElapsedGameTime.Milliseconds is the integer millisecond part of the frame time,
                // so a 16.7 ms frame adds 0.016 s.
                summerTimer += time.ElapsedGameTime.Milliseconds / 1000f;
                if (summerTimer > summerMaxTime)
                    summerTimer = 0;
            }
            if (season == "Autumn")
            {
                autumnTimer -= time.ElapsedGameTime.Milliseconds / 1000f;
                if (autumnTimer < 0)
                    autumnTimer = autumnMaxTime;
            }
            if (season == "Spring")
            {
                float timePassed = time.ElapsedGameTime.Milliseconds / 1000f;

                spawnTimer += time.ElapsedGameTime.Milliseconds / 1000f;

                if (spawnTimer >= springSpawnTime)
                {
                    if (springFreeParticleCount > 0)
                    {
                        // The count check keeps Dequeue from being called on an empty queue, which
                        // would throw.
                        Particle particle = freeParticles.Dequeue();
                        InitializeParticle(particle);
                        springFreeParticleCount--;
                    }

                    // The timer resets whether or not a particle was available, so a skipped spawn
                    // waits a full interval before the next try.
                    spawnTimer = 0;
                }

                // Expired particles rejoin the queue here. The Contains check stops any particle
                // already queued, including those never spawned, from being queued twice. A
                // particle spawned this frame gets its first Update in this same loop.
                foreach (Particle particle in particles)
                {
                    if (particle.IsActive())
                    {
                        particle.Update(timePassed);
                    }
                    else if (!freeParticles.Contains(particle))
                    {
                        freeParticles.Enqueue(particle);
                        springFreeParticleCount++;
                    }
                }
            }
            else if (season == "Winter")
            {
                float timePassed = time.ElapsedGameTime.Milliseconds / 1000f;
                spawnTimer += time.ElapsedGameTime.Milliseconds / 1000f;
                if (spawnTimer >= winterSpawnTime)
                {
                    if (winterFreeParticleCount > 0)
                    {
                        Particle particle = freeParticles.Dequeue();
                        InitializeParticle(particle);
                        winterFreeParticleCount--;
                    }

                    spawnTimer = 0;
                }

                foreach (Particle particle in particles)
                {
                    if (particle.IsActive())
                    {
                        particle.Update(timePassed);

                    }
                    else if (!freeParticles.Contains(particle))
                    {
                        freeParticles.Enqueue(particle);
                        winterFreeParticleCount++;
                    }
                }
            }
        }

        public void InitializeParticle(Particle p)
        {
            if (season == "Spring")
            {
                Vector2 position = Vector2.Zero;
                // Random.Next excludes its upper bound, so the particle lands from 200 pixels left
                // or up to 199 pixels right or down of the last Update position.
                position.X = Position.X + randomGen.Next(-200, 200);
                position.Y = Position.Y + randomGen.Next(-200, 200);

                Vector2 Velocity = Vector2.Zero;
                Velocity.X = 0f;
                Velocity.Y = 0f;

                // Scale 1.01 grows the particle by one percent per Particle scaling step over its
                // 3 s life.
                float LifeTime = 3;
                p.Initialize(
                position,
                Velocity,
                1.01f,
                LifeTime,
                sprite,
                game);
            }
            else if (season == "Winter")
            {
                Vector2 position = Vector2.Zero;
                position.X = Position.X + randomGen.Next(-200, 200);
                position.Y = Position.Y + randomGen.Next(-200, 200);

                Vector2 Velocity = Vector2.Zero;
                Velocity.X = 0f;
                Velocity.Y = 0f;

                // Scale 0.98 shrinks each flake by two percent per scaling step across its 2 s
                // life.
                float LifeTime = 2;
                p.Initialize(
                position,
                Velocity,
                .98f,
                LifeTime,
                sprite,
                game);
            }
            else
            {

            }
        }

        public void Draw(SpriteBatch sp, Vector2 pos, Vector2 Offset)
        {
            if (season == "Summer")
            {
                // Scales the texture by summerTimer/summerMaxTime and centres it on pos. For a
                // 200-pixel-wide texture with the timer at 0.75 s, the ratio is 0.5, so the
                // rectangle is 100 wide and starts 50 left of pos.X.
                sp.Draw(sprite,
                    new Rectangle(
                        (int)(pos.X -sprite.Width *(summerTimer/summerMaxTime/2)),
                        (int)(pos.Y - sprite.Height *(summerTimer/summerMaxTime/2)),
                        (int)(sprite.Width*(summerTimer/summerMaxTime)),
                        (int)(sprite.Height * (summerTimer / summerMaxTime))),
                        Color.White);
            }
            else if (season == "Autumn")
            {
                // Uses the same centring as Summer, but the ratio falls from 1 to 0 as autumnTimer
                // counts down, so the aura shrinks and then snaps back to full size.
                sp.Draw(sprite,
                    new Rectangle(
                        (int)(pos.X - sprite.Width * (autumnTimer / autumnMaxTime / 2)),
                        (int)(pos.Y - sprite.Height * (autumnTimer / autumnMaxTime / 2)),
                        (int)(sprite.Width * (autumnTimer / autumnMaxTime)),
                        (int)(sprite.Height * (autumnTimer / autumnMaxTime))),
                        Color.White);
            }
            else if (season == "Spring")
            {
                foreach (Particle particle in particles)
                {
                    if (particle.IsActive())
                    {
                        // Particle positions were set around the pos given to Update. Here only
                        // Offset is added as a shift, and this method's pos argument is not used
                        // for particles.
                        sp.Draw(sprite,
                            new Rectangle(
                                (int)particle.position.X + (int)Offset.X,
                                (int)particle.position.Y + (int)Offset.Y,
                                (int)particle.size.X,
                                (int)particle.size.Y),
                            Color.White);
                    }
                }
            }
            else if (season == "Winter")
            {

                // The winter aura is drawn at natural size, centred on pos by subtracting integer
                // halves of its width and height.
                sp.Draw(winterAuraSprite, new Vector2(pos.X - winterAuraSprite.Width/2, pos.Y - winterAuraSprite.Height/2), Color.White); 

                foreach (Particle particle in particles)
                {
                    if (particle.IsActive())
                    {
                        sp.Draw(sprite,
                            new Rectangle(
                                (int)particle.position.X + (int)Offset.X,
                                (int)particle.position.Y + (int)Offset.Y,
                                (int)particle.size.X,
                                (int)particle.size.Y),
                            Color.White);
                    }
                }
            }
            else
            {
                foreach (Particle particle in particles)
                {
                    if (particle.IsActive())
                    {
                        sp.Draw(sprite,
                            new Rectangle(
                                (int)particle.position.X + (int)pos.X,
                                (int)particle.position.Y + (int)pos.Y,
                                (int)particle.size.X,
                                (int)particle.size.Y),
                            Color.White);
                    }
                }
            }
        }
    }
}
