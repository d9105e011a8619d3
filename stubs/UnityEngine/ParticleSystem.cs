// Stand-in for Unity's engine API (headless; no renderer): ParticleSystem with a particle list, emission over time and write-through modules.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World }
    public enum ParticleSystemScalingMode { Local = 1 }
    public enum ParticleSystemShapeType { Rectangle = 18 }
    public enum ParticleSystemCollisionType { World = 1 }
    public enum ParticleSystemCollisionMode { Collision2D = 1 }
    public enum ParticleSystemCollisionQuality { High }

    public sealed class ParticleSystemRenderer : Renderer { }

    // Particles live in a list; each frame every particle ages, goes at the end of its lifetime and moves by its
    // velocity, and the emission module's rate adds new ones.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        internal readonly List<Particle> particles = new List<Particle>();
        float toEmit;
        bool started;

        // One module object per system, so `var main = ps.main; main.loop = true;` sticks.
        public MainModule main { get; } = new MainModule();
        public EmissionModule emission { get; } = new EmissionModule();
        public CollisionModule collision { get; } = new CollisionModule();
        public ShapeModule shape { get; } = new ShapeModule();
        public SizeOverLifetimeModule sizeOverLifetime { get; } = new SizeOverLifetimeModule();
        public ColorOverLifetimeModule colorOverLifetime { get; } = new ColorOverLifetimeModule();
        public NoiseModule noise { get; } = new NoiseModule();
        public VelocityOverLifetimeModule velocityOverLifetime { get; } = new VelocityOverLifetimeModule();

        // A system plays from the start, and nothing stops it.
        public void Play() { }

        // Settings not given in the parameters come from the main module.
        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count; i++)
                Add(emitParams.hasPosition ? emitParams.position : Origin, emitParams.hasVelocity ? emitParams.velocity : Vector3.zero,
                    emitParams.hasSize ? emitParams.startSize : main.startSize.Sample(), emitParams.hasColor ? emitParams.startColor : main.startColor.color);
        }

        Vector3 Origin => main.simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;

        void Add(Vector3 position, Vector3 velocity, float size, Color color)
        {
            if (particles.Count < main.maxParticles)
                particles.Add(new Particle { position = position, velocity = velocity, startSize = size, startColor = color, remaining = main.startLifetime.Sample() });
        }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        // Keeps at most main.maxParticles.
        public void SetParticles(Particle[] particles, int size)
        {
            this.particles.Clear();
            int n = System.Math.Min(System.Math.Min(size, particles.Length), main.maxParticles);
            for (int i = 0; i < n; i++) this.particles.Add(particles[i]);
        }

        // Prewarm runs one lifetime in frames of 1/60 s before the first frame.
        internal void Simulate(float dt)
        {
            if (!started && main.prewarm)
            {
                int frames = Mathf.CeilToInt(main.startLifetime.Sample() * 60f);
                for (int i = 0; i < frames; i++) Step(1f / 60f);
            }
            started = true;
            Step(dt);
        }

        // Emitted particles start still, at a random point of the shape's rectangle (centred on the system).
        void Step(float dt)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.remaining -= dt;
                p.position += p.velocity * dt;
                if (p.remaining > 0f) particles[i] = p;
                else particles.RemoveAt(i);
            }
            if (!emission.enabled) return;
            toEmit += emission.rateOverTime.Sample() * dt;
            for (; toEmit >= 1f; toEmit -= 1f)
            {
                var s = shape.scale;
                Add(Origin + new Vector3(Random.Range(-0.5f, 0.5f) * s.x, Random.Range(-0.5f, 0.5f) * s.y, 0f), Vector3.zero, main.startSize.Sample(), main.startColor.color);
            }
        }

        // A particle keeps its remaining lifetime through GetParticles and SetParticles.
        public struct Particle
        {
            internal float remaining;
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startSize { get; set; }
            public Color startColor { get; set; }
        }

        public struct EmitParams
        {
            Vector3 pos, vel;
            float size;
            Color color;
            internal bool hasPosition, hasVelocity, hasSize, hasColor;
            public Vector3 position { get => pos; set { pos = value; hasPosition = true; } }
            public Vector3 velocity { get => vel; set { vel = value; hasVelocity = true; } }
            public float startSize { get => size; set { size = value; hasSize = true; } }
            public Color startColor { get => color; set { color = value; hasColor = true; } }
        }

        public struct MinMaxCurve
        {
            readonly float min, max;
            readonly bool random;
            public MinMaxCurve(float constant) { min = max = constant; random = false; }
            public MinMaxCurve(float min, float max) { this.min = min; this.max = max; random = true; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
            internal float Sample() => random ? Random.Range(min, max) : max;
        }

        // A gradient starts particles white.
        public struct MinMaxGradient
        {
            internal readonly Color color;
            MinMaxGradient(Color color) { this.color = color; }
            public MinMaxGradient(Gradient gradient) : this(Color.white) { }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        // The modules hold what is set on them (Unity's defaults first); only the main module's maxParticles,
        // startLifetime, startSize, startColor, simulationSpace and prewarm, the emission's enabled and
        // rateOverTime, and the shape's scale change what the system does.
        public sealed class MainModule
        {
            public bool loop = true, playOnAwake = true, prewarm;
            public int maxParticles = 1000;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, gravityModifier;
            public MinMaxGradient startColor = Color.white;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
        }

        public sealed class EmissionModule
        {
            public bool enabled = true;
            public MinMaxCurve rateOverTime = 10f;
        }

        public sealed class CollisionModule
        {
            public bool enabled;
            public ParticleSystemCollisionType type;
            public ParticleSystemCollisionMode mode;
            public ParticleSystemCollisionQuality quality;
            public LayerMask collidesWith;
            public MinMaxCurve bounce = 1f, dampen;
        }

        public sealed class ShapeModule
        {
            public ParticleSystemShapeType shapeType;
            public Vector3 scale = Vector3.one;
        }

        public sealed class SizeOverLifetimeModule { public bool enabled; }

        public sealed class ColorOverLifetimeModule
        {
            public bool enabled;
            public MinMaxGradient color = Color.white;
        }

        public sealed class NoiseModule
        {
            public bool enabled;
            public MinMaxCurve strength = 1f, sizeAmount;
            public float frequency = 0.5f;
        }

        public sealed class VelocityOverLifetimeModule
        {
            public bool enabled;
            public MinMaxCurve x, y;
        }
    }
}
