/*
 * Draws a starfield for the camera from three particle layers under one container placed 20 units
 * ahead, all sharing one generated soft-circle material. Start builds the container and material
 * first, because SetupLayer parents each layer to the container and assigns the material. It then
 * clears the camera to spaceColor and sizes every emitter rectangle once. LateUpdate keeps the
 * container in front of the camera and hides it in RenderModeSystem's short mode, so that
 * singleton must exist by then.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Spacey : MonoBehaviour {
    public int starCount = 800;
    public Color spaceColor = new Color(0.01f, 0.01f, 0.04f, 1f);
    [Range(0.1f, 5f)] public float sizeMultiplier = 1.5f;
    public bool useColorVariety = true;
    public float driftSpeed = 0.4f;
    public float twinkleFrequency = 1f;

    /// <summary>
    /// Slots 0 to 2 are filled by SetupLayer; UpdateBackgroundScale skips empty ones.
    /// </summary>
    private ParticleSystem[] _layers = new ParticleSystem[3];
    private GameObject _container;
    private Material _starMat;
    private Camera _cam;

    // Constant for a seamless infinite look
    private const float STAR_LIFETIME = 25f;

    void Start() {
        _cam = GetComponent<Camera>();
        CreateBackgroundContainer();
        CreateStarMaterial();

        // Setup 3 layers for Smooth Parallax Depth
        SetupLayer(0, starCount / 2, 0.2f, 0.3f, 0.1f, 0.4f);
        // With starCount 800, the integer divisions give 400, 266 and 66 stars, and each layer is
        // larger, faster and brighter than the one before.
        SetupLayer(1, starCount / 3, 0.4f, 0.6f, 0.4f, 0.7f);
        SetupLayer(2, starCount / 12, 0.8f, 1.2f, 1f, 1f);

        // CRITICAL: Clear camera color so we don't see a flat rectangle
        _cam.clearFlags = CameraClearFlags.SolidColor;
        _cam.backgroundColor = spaceColor;

        // Cache scale once — camera settings don't change at runtime
        UpdateBackgroundScale();
    }

    private Vector3 _cachedShapeScale;
    private bool _scaleCached = false;

    private void CreateBackgroundContainer() {
        _container = new GameObject("SpaceBackground_Root");
        _container.transform.SetParent(transform);
        _container.transform.localPosition = new Vector3(0, 0, 20f);
    }

    private void CreateStarMaterial() {
        // Create 64x64 Soft-circle texture
        Texture2D starTex = new Texture2D(64, 64, TextureFormat.RGBA32, false, true);
        starTex.filterMode = FilterMode.Bilinear;
        starTex.wrapMode = TextureWrapMode.Clamp;

        for (int y = 0; y < 64; y++) {
            for (int x = 0; x < 64; x++) {
                float dist = Vector2.Distance(new Vector2(x, y), new Vector2(32, 32));
                // Alpha reaches 0 at 26 pixels, inside the 32-pixel half-width, so the edges stay
                // transparent; the power 2.8 sharpens the falloff, giving about 0.14 at 13 pixels
                // out.
                float alpha = Mathf.Clamp01(1.0f - (dist / 26f));
                starTex.SetPixel(x, y, new Color(1, 1, 1, Mathf.Pow(alpha, 2.8f)));
            }
        }
        // The second argument drops the CPU-side pixel copy after upload, so the texture can no
        // longer be read or edited.
        starTex.Apply(false, true);

        Shader shader = Shader.Find("Universal Render Pipeline/Particles/Unlit") ??
                        Shader.Find("Particles/Standard Unlit");
        if (shader == null) {
            Debug.LogError("Spacey: No compatible particle shader found!");
            enabled = false;
            return;
        }

        _starMat = new Material(shader);
        _starMat.hideFlags = HideFlags.DontSave;
        // URP particle shaders take their texture as _BaseMap; the built-in shader uses the main
        // texture slot.
        if (_starMat.HasProperty("_BaseMap"))
            _starMat.SetTexture("_BaseMap", starTex);
        else
            _starMat.mainTexture = starTex;

        // Alpha Test (Hard Cutoff)
        _starMat.EnableKeyword("_ALPHATEST_ON");
        _starMat.renderQueue = 3000;
    }

    private void SetupLayer(int index, int count, float minS, float maxS, float speedMult, float brightness) {
        GameObject go = new GameObject($"StarLayer_{index}");
        go.transform.SetParent(_container.transform, false);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        _layers[index] = ps;

        var main = ps.main;
        main.loop = true;
        // Prewarm starts each layer as if a full cycle had already run, so stars fill the sky on
        // the first frame.
        main.prewarm = true;
        main.startLifetime = STAR_LIFETIME;
        main.startSize = new ParticleSystem.MinMaxCurve(minS * sizeMultiplier, maxS * sizeMultiplier);
        // Local simulation keeps stars moving with the container, which follows the camera.
        main.simulationSpace = ParticleSystemSimulationSpace.Local;
        main.scalingMode = ParticleSystemScalingMode.Local;

        // Crisp Points: Absolutely NO Size-Over-Lifetime shrinking
        var size = ps.sizeOverLifetime;
        size.enabled = false;

        // Default white but controlled by variety toggle
        if (useColorVariety) {
            Gradient rgb = new Gradient();
            rgb.SetKeys(
                new GradientColorKey[] {
                    new GradientColorKey(Color.white, 0f),
                    new GradientColorKey(new Color(0.75f, 0.85f, 1f), 0.5f), // Cool stars
                    new GradientColorKey(new Color(1f, 0.95f, 0.8f), 1f) // Warm stars
                },
                new GradientAlphaKey[] {
                    new GradientAlphaKey(brightness, 0),
                    new GradientAlphaKey(brightness, 1)
                }
            );
            main.startColor = new ParticleSystem.MinMaxGradient(rgb);
        }
        else {
            main.startColor = new Color(1f, 1f, 1f, brightness);
        }

        // Emission Math: Rate (count/life) provides total overlap (seamlessness)
        var emission = ps.emission;
        // Emitting count stars per 25-second lifetime keeps about count alive: 400 / 25 = 16 per
        // second for layer 0.
        emission.rateOverTime = count / STAR_LIFETIME;

        // Seamless Crossfade Lifetime (Transparency)
        var color = ps.colorOverLifetime;
        color.enabled = true;
        Gradient fade = new Gradient();
        fade.SetKeys(
            new GradientColorKey[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) },
            new GradientAlphaKey[] {
                new GradientAlphaKey(0, 0),
                new GradientAlphaKey(1, 0.15f), // Fade IN
                new GradientAlphaKey(1, 0.85f), // Fade OUT
                new GradientAlphaKey(0, 1)
            }
        );
        // Each star fades in over its first 15 percent of life, 3.75 seconds, and fades out over
        // its last 15 percent, so stars never pop in or out.
        color.color = fade;

        // Shape: Full Camera Coverage
        var shape = ps.shape;
        shape.shapeType = ParticleSystemShapeType.Rectangle;

        // Twinkle (Uses Noise for smooth brightness changes, crisp sizes)
        var noise = ps.noise;
        noise.enabled = true;
        noise.strength = 0.1f;
        noise.frequency = twinkleFrequency;
        noise.sizeAmount = 0f;

        // Subtle Parallax / Drift Speed
        var vel = ps.velocityOverLifetime;
        vel.enabled = true;
        // Drift is mostly sideways, with a tenth as much upward; at driftSpeed 0.4, layer 0 moves
        // 0.04 units per second and layer 2 moves 0.4, which gives the parallax.
        vel.x = new ParticleSystem.MinMaxCurve(driftSpeed * speedMult);
        vel.y = new ParticleSystem.MinMaxCurve(driftSpeed * 0.1f * speedMult);

        ParticleSystemRenderer rend = go.GetComponent<ParticleSystemRenderer>();
        rend.material = _starMat;
        // Layer 2, with the largest stars, draws over layers 0 and 1.
        rend.sortingOrder = -5000 + index;
    }

    private void UpdateBackgroundScale() {
        if (_scaleCached) return;

        float height, width;
        if (_cam.orthographic) {
            height = _cam.orthographicSize * 2.8f; // Extra 40% for parallax slack
            width = height * _cam.aspect;
        }
        else {
            float distance = _container.transform.localPosition.z;
            // For a perspective camera this is the view height at the container's distance: with a
            // 60-degree field of view at 20 units it is 2·20·tan 30°, about 23.1, before the 2.2
            // margin below.
            height = 2.0f * distance * Mathf.Tan(_cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            width = height * _cam.aspect;
            height *= 2.2f;
            width *= 2.2f;
        }

        _cachedShapeScale = new Vector3(width, height, 1f);

        foreach (var ps in _layers) {
            if (ps == null) continue;
            var shape = ps.shape;
            shape.scale = _cachedShapeScale;
        }

        _scaleCached = true;
    }

    void LateUpdate() {
        // Force world position alignment
        _container.transform.position = transform.position + transform.forward * 20f;

        bool isShortMode = RenderModeSystem.Instance.CurrentMode == GameRenderMode.ShortMode;
        // SetActive is called only when the container's state differs from the wanted one.
        if (_container.activeSelf == isShortMode) {
            _container.SetActive(!isShortMode);
        }
    }
}
