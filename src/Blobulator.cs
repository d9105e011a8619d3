/*
 * Simulates liquid blobs as particles of one Unity ParticleSystem built in code on a child of the
 * given parent, drawn with a generated soft-circle texture and material. Blobs appear only through
 * EmitBlob. Each other public method reads the live particles into one shared buffer, changes
 * their velocity, position, size or colour, and writes them back. The owner calls Destroy to
 * release the host object, texture and material.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]

public class Blobulator {
    #region Private Fields

    private GameObject _hostObj;
    private ParticleSystem _ps;
    private ParticleSystemRenderer _psr;
    private ParticleSystem.Particle[] _particles;
    private Material _proceduralMaterial;
    private Texture2D _proceduralTexture;
    #endregion

    #region Configuration Parameters

    public float BlobStartSize = 0.5f;
    public Color BlobColor = new Color(0.2f, 0.8f, 1f, 0.8f);
    public LayerMask CollisionLayers = -1;
    public float Bounciness = 0.3f;
    public float Dampen = 0.1f;
    public float Gravity = 1f;
    public bool EnableSurfaceTension = true;
    public float CohesionRange = 1.5f;
    public float CohesionForce = 2f;
    public float RepulsionRange = 0.5f;
    public float RepulsionForce = 15f;
    #endregion

    #region Init

    public Blobulator(Transform parent) { Initialize(parent); }
    void Initialize(Transform parent) {
        _hostObj = new GameObject("Procedural_Blobulator_Instance");
        _hostObj.transform.SetParent(parent);
        _hostObj.transform.localPosition = Vector3.zero;

        _ps = _hostObj.AddComponent<ParticleSystem>();
        // Adding a ParticleSystem also adds its ParticleSystemRenderer, so it can be fetched here;
        // GenerateAssets needs _psr set before it runs.
        _psr = _hostObj.GetComponent<ParticleSystemRenderer>();

        // 1. Main Module Setup (MUST HAPPEN FIRST)
        var main = _ps.main;
        main.loop = true;
        main.playOnAwake = true;
        // World simulation space keeps emitted blobs in place when the parent moves, and the
        // 9999-second lifetime keeps them alive in practice.
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        main.startLifetime = 9999f;
        main.startSpeed = 0f;
        main.startSize = BlobStartSize;
        main.startColor = BlobColor;
        // Gravity, Bounciness, Dampen and CollisionLayers are copied into the particle system only
        // here, so later edits to those fields do not change its modules; ApplyFluidPhysics still
        // reads Dampen on each call.
        main.gravityModifier = Gravity;
        main.maxParticles = 1000;

        // 2. Emission System
        var emission = _ps.emission;
        emission.enabled = true;
        emission.rateOverTime = 0f;

        // 3. Collision System
        var collision = _ps.collision;
        collision.enabled = true;
        collision.type = ParticleSystemCollisionType.World;
        collision.mode = ParticleSystemCollisionMode.Collision2D;
        collision.collidesWith = CollisionLayers;
        collision.bounce = Bounciness;
        collision.dampen = Dampen;
        collision.quality = ParticleSystemCollisionQuality.High;

        // 5. Generate Assets & Buffer Setup
        GenerateAssets();
        _particles = new ParticleSystem.Particle[main.maxParticles];

        // Force visible playing state at initialization frame
        _ps.Play();
        Debug.Log($"[Blobulator] System forced to Play state. Emitter enabled: {_ps.emission.enabled}");
    }
    #endregion


    public void Update() {
        if (_ps == null) return;
    }

    /// <summary>
    /// A sizeOverride of zero or less, like the default -1, falls back to BlobStartSize; BlobColor
    /// is read on each call, so colour changes affect later blobs.
    /// </summary>
    public void EmitBlob(Vector2 position, Vector2 velocity, float sizeOverride = -1f) {
        var emitParams = new ParticleSystem.EmitParams() {
            position = position,
            velocity = velocity,
            startSize = sizeOverride > 0 ? sizeOverride : BlobStartSize,
            startColor = BlobColor
        };

        _ps.Emit(emitParams, 1);
    }

    public void SplitAllBlobs(int splitCount = 3, float explosiveForce = 2f) {
        int count = _ps.GetParticles(_particles);
        List<ParticleSystem.Particle> expandedParticles = new List<ParticleSystem.Particle>();

        for (int i = 0; i < count; i++) {
            ParticleSystem.Particle parent = _particles[i];
            // Blobs under 0.1 are kept as they are, which ends repeated splitting: from 0.5 the
            // sizes go 0.333, 0.222, 0.148, then 0.099, which no longer splits.
            if (parent.startSize < 0.1f) {
                expandedParticles.Add(parent);
                continue;
            }

            float newSize = parent.startSize / 1.5f;

            for (int j = 0; j < splitCount; j++) {
                // The child is a copy of the parent struct, so it keeps the parent's colour and
                // remaining lifetime. The parent itself is not re-added, so a splitCount of zero
                // removes every blob of size 0.1 or more.
                ParticleSystem.Particle child = parent;
                child.startSize = newSize;

                // Each child gets its own random unit direction, gains explosiveForce along it and
                // moves 0.2 of the parent size along it (0.1 for a 0.5 blob), so siblings start
                // apart.
                Vector2 splitDirection = Random.insideUnitCircle.normalized;
                child.velocity += (Vector3)(splitDirection * explosiveForce);
                child.position += (Vector3)(splitDirection * (parent.startSize * 0.2f));

                expandedParticles.Add(child);
            }
        }
        _ps.SetParticles(expandedParticles.ToArray(), expandedParticles.Count);
    }

    private void GenerateAssets() {
        int resolution = 64;
        _proceduralTexture = new Texture2D(resolution, resolution, TextureFormat.RGBA32, false);
        _proceduralTexture.filterMode = FilterMode.Bilinear;
        _proceduralTexture.wrapMode = TextureWrapMode.Clamp;

        Color[] pixels = new Color[resolution * resolution];
        Vector2 center = new Vector2(resolution / 2f, resolution / 2f);
        float radius = resolution / 2f;

        for (int y = 0; y < resolution; y++) {
            for (int x = 0; x < resolution; x++) {
                float dist = Vector2.Distance(new Vector2(x, y), center);
                // Alpha falls linearly from 1 at the centre to 0 at radius 32, clamped to 0 in the
                // corners; the next line applies smoothstep, so a pixel 24 away goes from 0.25 to
                // about 0.156.
                float alpha = Mathf.Clamp01(1.0f - (dist / radius));
                alpha = alpha * alpha * (3f - 2f * alpha);
                pixels[y * resolution + x] = new Color(1f, 1f, 1f, alpha);
            }
        }
        _proceduralTexture.SetPixels(pixels);
        _proceduralTexture.Apply();

        Shader particleShader = Shader.Find("Particles/Standard Unlit");
        if (particleShader == null) {
            Debug.LogError("[Blobulator] Particles/Standard Unlit missing in build — falling back.");
            particleShader = Shader.Find("Sprites/Default");
        }
        _proceduralMaterial = new Material(particleShader);
        _proceduralMaterial.SetTexture("_MainTex", _proceduralTexture);
        // These properties and keywords select source-alpha blending without depth writes, and
        // queue 3000 draws the blobs with transparent geometry.
        _proceduralMaterial.SetFloat("_Mode", 2);
        _proceduralMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        _proceduralMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        _proceduralMaterial.SetInt("_ZWrite", 0);
        _proceduralMaterial.DisableKeyword("_ALPHATEST_ON");
        _proceduralMaterial.EnableKeyword("_ALPHABLEND_ON");
        _proceduralMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        _proceduralMaterial.renderQueue = 3000;

        _psr.material = _proceduralMaterial;
    }

    public void PullTowards(Vector3 targetPosition, float strength) {
        // Hoppa ur funktionen direkt om ParticleSystem-referensen är förstörd
        if (_ps == null) return;

        int count = _ps.GetParticles(_particles);
        for (int i = 0; i < count; i++) {
            Vector3 direction = targetPosition - _particles[i].position;
            // The pull grows with distance: a particle 4 units away, with strength 2 and a 0.02 s
            // frame, gains 0.16 toward the target.
            _particles[i].velocity += direction * strength * Time.deltaTime;

            Vector3 pos = _particles[i].position;
            pos.z = targetPosition.z;
            _particles[i].position = pos;
        }
        _ps.SetParticles(_particles, count);
    }

    public void ApplyFluidPhysics(Vector3 center, float noiseStrength) {
        int count = _ps.GetParticles(_particles);
        float time = Time.time;

        for (int i = 0; i < count; i++) {
            Vector3 pos = _particles[i].position;
            Vector3 velocityAdjustment = Vector3.zero;

            // Adding the index i to the time axis gives each particle its own noise track;
            // PerlinNoise's 0..1 output is remapped to -1..1, so the drift can push either way.
            float noiseX = Mathf.PerlinNoise(pos.x * 0.5f, time * 0.5f + i) * 2f - 1f;
            float noiseY = Mathf.PerlinNoise(pos.y * 0.5f, time * 0.7f + i) * 2f - 1f;
            velocityAdjustment += new Vector3(noiseX, noiseY, 0) * noiseStrength;

            // Every pair is checked, so the cost grows with the square of the count: 1000
            // particles mean about a million checks per call.
            for (int j = 0; j < count; j++) {
                if (i == j) continue;

                Vector3 diff = pos - _particles[j].position;
                float distSqr = diff.sqrMagnitude;

                // Only neighbours closer than RepulsionRange push, and near-coincident pairs are
                // skipped. At the defaults, a neighbour 0.3 away adds 15 / (0.09 + 0.1), about 79
                // units per second squared.
                if (distSqr < RepulsionRange * RepulsionRange && distSqr > 0.001f) {
                    velocityAdjustment += diff.normalized / (distSqr + 0.1f) * RepulsionForce;
                }
            }

            _particles[i].velocity += velocityAdjustment * Time.deltaTime;
            // Damping scales with frame time: Dampen 0.1 at a 0.02 s frame multiplies velocity by
            // 0.98.
            _particles[i].velocity *= (1f - Dampen * Time.deltaTime * 10f);
        }

        _ps.SetParticles(_particles, count);
    }

    public void ApplyVelocityStretch(Vector3 velocity, float stretchIntensity) {
        // Only particles already moving within 90 degrees of the given direction get pushed. A
        // particle at rest has a zero normalized velocity, a dot product of 0, and is skipped.
        if (velocity.magnitude < 0.1f) return;
        int count = _ps.GetParticles(_particles);

        for (int i = 0; i < count; i++) {
            if (Vector3.Dot(_particles[i].velocity.normalized, velocity.normalized) > 0) {
                _particles[i].velocity += velocity * stretchIntensity * Time.deltaTime;
            }
        }
        _ps.SetParticles(_particles, count);
    }

    public void SetColor(Color c) {
        BlobColor = c;

        var main = _ps.main;
        main.startColor = c;

        int count = _ps.GetParticles(_particles);
        for (int i = 0; i < count; i++) {
            _particles[i].startColor = c;
        }
        _ps.SetParticles(_particles, count);
    }

    /// <summary>
    /// Destroying the host object removes its particle system and renderer; the texture and
    /// material are separate objects and need their own Destroy calls.
    /// </summary>
    public void Destroy() {
        if (_hostObj != null) UnityEngine.Object.Destroy(_hostObj);
        if (_proceduralTexture != null) UnityEngine.Object.Destroy(_proceduralTexture);
        if (_proceduralMaterial != null) UnityEngine.Object.Destroy(_proceduralMaterial);
    }
}
