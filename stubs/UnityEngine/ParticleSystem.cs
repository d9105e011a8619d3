// Stand-in for Unity's engine API (headless; no renderer): ParticleSystem with a particle list and write-through modules.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemShapeType { Sphere = 0, Rectangle = 18 }
    public enum ParticleSystemCollisionType { Planes, World }
    public enum ParticleSystemCollisionMode { Collision3D, Collision2D }
    public enum ParticleSystemCollisionQuality { High, Medium, Low }

    public sealed class ParticleSystemRenderer : Renderer { }

    // Particles live in a list; each frame every particle moves by its velocity. Nothing is emitted on its own.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        internal readonly List<Particle> particles = new List<Particle>();
        internal bool playing = true;

        // Settings held for the modules (a module is a handle on its system, so settings stick).
        bool loop = true, playOnAwake = true, prewarm, emissionEnabled = true, collisionEnabled, sizeEnabled, colorEnabled, noiseEnabled, velocityEnabled;
        int maxParticles = 1000;
        MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, gravityModifier = 0f, rateOverTime = 10f,
            bounce = 1f, dampen = 0f, noiseStrength = 1f, noiseSizeAmount = 0f, velocityX = 0f, velocityY = 0f;
        MinMaxGradient startColor = Color.white, lifetimeColor = Color.white;
        ParticleSystemSimulationSpace simulationSpace;
        ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
        ParticleSystemCollisionType collisionType;
        ParticleSystemCollisionMode collisionMode;
        ParticleSystemCollisionQuality collisionQuality;
        LayerMask collidesWith = -1;
        ParticleSystemShapeType shapeType;
        Vector3 shapeScale = Vector3.one;
        float noiseFrequency = 0.5f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public CollisionModule collision => new CollisionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);
        public NoiseModule noise => new NoiseModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public void Play() => playing = true;

        // Settings not given in the parameters come from the main module.
        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
                particles.Add(new Particle
                {
                    position = emitParams.hasPosition ? emitParams.position : simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero,
                    velocity = emitParams.hasVelocity ? emitParams.velocity : Vector3.zero,
                    startSize = emitParams.hasSize ? emitParams.startSize : startSize.Sample(),
                    startColor = emitParams.hasColor ? emitParams.startColor : startColor.color,
                });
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
            int n = System.Math.Min(System.Math.Min(size, particles.Length), maxParticles);
            for (int i = 0; i < n; i++) this.particles.Add(particles[i]);
        }

        internal void Simulate(float dt)
        {
            if (!playing) return;
            for (int i = 0; i < particles.Count; i++)
            {
                var p = particles[i];
                p.position += p.velocity * dt;
                particles[i] = p;
            }
        }

        public struct Particle
        {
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
            public float constant, constantMin, constantMax;
            readonly bool twoConstants;
            public MinMaxCurve(float constant) { this.constant = constantMin = constantMax = constant; twoConstants = false; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; twoConstants = true; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
            internal float Sample() => twoConstants ? Random.Range(constantMin, constantMax) : constant;
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public bool prewarm { get => s.prewarm; set => s.prewarm = value; }
            public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public MinMaxCurve gravityModifier { get => s.gravityModifier; set => s.gravityModifier = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => s.scalingMode; set => s.scalingMode = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem s;
            internal CollisionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.collisionEnabled; set => s.collisionEnabled = value; }
            public ParticleSystemCollisionType type { get => s.collisionType; set => s.collisionType = value; }
            public ParticleSystemCollisionMode mode { get => s.collisionMode; set => s.collisionMode = value; }
            public ParticleSystemCollisionQuality quality { get => s.collisionQuality; set => s.collisionQuality = value; }
            public LayerMask collidesWith { get => s.collidesWith; set => s.collidesWith = value; }
            public MinMaxCurve bounce { get => s.bounce; set => s.bounce = value; }
            public MinMaxCurve dampen { get => s.dampen; set => s.dampen = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem s;
            internal ShapeModule(ParticleSystem s) { this.s = s; }
            public ParticleSystemShapeType shapeType { get => s.shapeType; set => s.shapeType = value; }
            public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
        }

        public struct SizeOverLifetimeModule
        {
            readonly ParticleSystem s;
            internal SizeOverLifetimeModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.sizeEnabled; set => s.sizeEnabled = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem s;
            internal ColorOverLifetimeModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.colorEnabled; set => s.colorEnabled = value; }
            public MinMaxGradient color { get => s.lifetimeColor; set => s.lifetimeColor = value; }
        }

        public struct NoiseModule
        {
            readonly ParticleSystem s;
            internal NoiseModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.noiseEnabled; set => s.noiseEnabled = value; }
            public MinMaxCurve strength { get => s.noiseStrength; set => s.noiseStrength = value; }
            public float frequency { get => s.noiseFrequency; set => s.noiseFrequency = value; }
            public MinMaxCurve sizeAmount { get => s.noiseSizeAmount; set => s.noiseSizeAmount = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem s;
            internal VelocityOverLifetimeModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.velocityEnabled; set => s.velocityEnabled = value; }
            public MinMaxCurve x { get => s.velocityX; set => s.velocityX = value; }
            public MinMaxCurve y { get => s.velocityY; set => s.velocityY = value; }
        }
    }
}
