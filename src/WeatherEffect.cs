/*
 * Emits particles from a fixed pool. Initialize allocates every Particle up front and puts all of
 * them in a free queue. Each Update adds elapsed time and, once the spawn interval passes, takes
 * at most one free particle and gives it a random position, velocity and lifespan near origin. It
 * then advances the active particles and puts inactive ones back in the queue. Draw renders only
 * the active particles, shifted by a scroll offset. The constructor sets maxNumOfParticles before
 * calling Initialize, which sizes the pool from it.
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
using Microsoft.Xna.Framework.Media;


namespace Four_Corners
{
    class WeatherEffect
    {
    
        public Vector2 origin;
        private Vector2 maxDeviation;
        private float maxLifeSpan;
        private float minLifeSpan;
        private Vector2 maxVelocity;
        private Vector2 minVelocity;
        private float maxScale;
        private float minScale;
        /// <summary>
        /// The constructor replaces this default with its timeBetweenSpawns argument.
        /// </summary>
        private float TIME_BETWEEN_SPAWNS = .2f; //seconds
        private float spawnTimer = 0;
        private Texture2D sprite;
        private Random randomGen = new Random();

        private Game game;


        private int maxNumOfParticles;
        private Particle[] particles;
        private Queue<Particle> freeParticles;

        public WeatherEffect(Texture2D Sprite, int MaxParticles, Vector2 Origin, Game g, float timeBetweenSpawns, float ExtraSpeed)
        {
            TIME_BETWEEN_SPAWNS = timeBetweenSpawns;
            sprite = Sprite;
            maxNumOfParticles = MaxParticles;
            origin = Origin;
            game = g;


            // Initialize needs maxNumOfParticles, which is assigned above.
            Initialize();

            minLifeSpan = 2.0f;
            maxLifeSpan = 5.0f;

            minScale = 1.0f;
            maxScale = 1.5f;

            minVelocity = new Vector2(-20, 10);
            maxVelocity = new Vector2(20, 30);

            // ExtraSpeed scales both bounds. For example, 2 gives an X velocity from -40 to 40 and
            // a Y velocity from 20 to 60.
            minVelocity.X *= ExtraSpeed;
            minVelocity.Y *= ExtraSpeed;
            maxVelocity.X *= ExtraSpeed;
            maxVelocity.Y *= ExtraSpeed;

            maxDeviation = new Vector2(100, 100);

        }

        public void Initialize()
        {
            particles = new Particle[maxNumOfParticles];
            freeParticles = new Queue<Particle>();

            for (int i = 0; i < maxNumOfParticles; i++)
            {
                particles[i] = new Particle();
            }

            foreach (Particle p in particles)
            {
                freeParticles.Enqueue(p);
            }
        }

        public void Update(GameTime time)
        {
            // TimeSpan.Milliseconds is only the 0–999 millisecond component, so a 16 ms frame
            // gives a delta of 0.016.
            float delta = time.ElapsedGameTime.Milliseconds / 1000.0f;

            spawnTimer += (time.ElapsedGameTime.Milliseconds / 1000.0f);
            if (spawnTimer >= TIME_BETWEEN_SPAWNS)
            {
                if (freeParticles.Count > 0)
                {
                    InitializeParticle(freeParticles.Dequeue());
                }

                // The timer resets to zero instead of carrying over the leftover time. An interval
                // that finds the queue empty spawns nothing.
                spawnTimer = 0;
            }


            foreach (Particle particle in particles)
            {
                if (particle.IsActive())
                    particle.Update(delta);
                else if (!freeParticles.Contains(particle))
                    freeParticles.Enqueue(particle);
            }
        }

        public void InitializeParticle(Particle p)
        {
            Vector2 initPosition = Vector2.Zero;
            // Random.Next excludes its upper bound, so the offset from origin runs from -100 to 99
            // on each axis.
            initPosition.X = origin.X + randomGen.Next((int)-maxDeviation.X, (int)maxDeviation.X);
            initPosition.Y = origin.Y + randomGen.Next((int)-maxDeviation.Y, (int)maxDeviation.Y);

            Vector2 initVelocity = Vector2.Zero;
            initVelocity.X = randomGen.Next((int)minVelocity.X, (int)maxVelocity.X);
            initVelocity.Y = randomGen.Next((int)minVelocity.Y, (int)maxVelocity.Y);


            // Integer bounds make Next(2, 5) return 2, 3 or 4, so the lifespan never reaches 5.
            float lifeSpan = randomGen.Next((int)minLifeSpan, (int)maxLifeSpan);
            p.Initialize(initPosition, initVelocity, .99f, lifeSpan, sprite, game);
        }

        public void Draw(SpriteBatch sp, Vector2 Offset)
        {
            foreach (Particle p in particles)
            {
                if (p.IsActive())
                {
                    // The particle's position plus Offset is truncated to whole pixels, and its
                    // size sets the drawn rectangle.
                    sp.Draw(sprite, new Rectangle((int)p.position.X + (int)Offset.X, (int)p.position.Y + (int)Offset.Y, (int)p.size.X, (int)p.size.Y), Color.White);
                }
            }
        }
    }
}
