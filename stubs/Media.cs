// Stand-in for the Unity engine's animation, sound, sprite, text asset and particle types. Nothing
// is drawn or heard: an Animator records its triggers, an AudioSource knows whether it plays, and a
// ParticleSystem keeps its particles' positions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal List<string> triggers = new List<string>();
        internal float since = Time.realtimeSinceStartup;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            since = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Every clip lasts one second: normalizedTime is the time since the last trigger, or since
        /// the Animator started.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored here, unlike Unity, which reads the state of the given layer.
            return new AnimatorStateInfo { normalizedTime = Time.realtimeSinceStartup - since };
        }

        internal override Component CopyTo(GameObject owner)
        {
            Animator copy = (Animator)base.CopyTo(owner);
            copy.triggers = new List<string>();
            copy.since = Time.realtimeSinceStartup;
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public enum ParticleSystemSimulationSpace
    {
        Custom
    }

    public class ParticleSystem : Component
    {
        internal int maxParticles = 10;
        internal bool emissionEnabled = true;
        internal ParticleSystemSimulationSpace simulationSpace;
        internal Transform customSimulationSpace;
        internal Particle[] alive = new Particle[0];

        public MainModule main => new MainModule(this);

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// Makes maxParticles particles alive at the system's origin.
        /// </summary>
        public void Play()
        {
            // All particles appear at once and emission.enabled is not consulted, unlike Unity,
            // which emits over time and only while emission is enabled.
            alive = new Particle[maxParticles];
        }

        public int GetParticles(Particle[] particles)
        {
            int count = Math.Min(particles.Length, alive.Length);
            Array.Copy(alive, particles, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            alive = particles.Take(size).ToArray();
        }

        public struct Particle
        {
            public Vector3 position;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            /// <summary>
            /// Read-only here, unlike Unity, where maxParticles can be set.
            /// </summary>
            public int maxParticles => system.maxParticles;

            public ParticleSystemSimulationSpace simulationSpace
            {
                get => system.simulationSpace;
                set => system.simulationSpace = value;
            }

            public Transform customSimulationSpace
            {
                get => system.customSimulationSpace;
                set => system.customSimulationSpace = value;
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get => system.emissionEnabled;
                set => system.emissionEnabled = value;
            }
        }
    }
}
