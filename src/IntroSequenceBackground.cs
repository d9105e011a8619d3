/*
 * Shows a black full-screen image until any key is pressed, then flashes to white, swaps which
 * scene objects are active, and fades from white into an animated colour vortex. After that first
 * key press, Update redraws the 128 by 128 texture every frame. The coroutine only moves
 * whiteAlpha and vortexVisibility, and the redraw reads vortexVisibility to blend white toward the
 * swirl.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(RawImage))]
public class IntroSequenceBackground : MonoBehaviour
{
    [SerializeField] private GameObject[] shitToDisable;
    [SerializeField] private GameObject[] shitToEnable;
    /// <summary>
    /// These are per-second rates: 2 makes the flash to white take about half a second, and 0.5
    /// makes the fade out take about two seconds.
    /// </summary>
    [SerializeField] private float whiteFadeInSpeed = 2f;
    [SerializeField] private float whiteFadeOutSpeed = 0.5f;

    private RawImage displayImage;
    private Texture2D vortexTexture;

    private bool hasStarted = false;
    private float whiteAlpha = 0f;

    private float vortexTimer = 0f;
    private float vortexVisibility = 0f;

    void Start()
    {
        displayImage = GetComponent<RawImage>();
        displayImage.color = Color.black;

        vortexTexture = new Texture2D(128, 128);
        vortexTexture.wrapMode = TextureWrapMode.Clamp;
        vortexTexture.filterMode = FilterMode.Bilinear;
        displayImage.texture = vortexTexture;

        Color[] blackPixels = new Color[vortexTexture.width * vortexTexture.height];
        for (int i = 0; i < blackPixels.Length; i++)
            blackPixels[i] = Color.black;
        vortexTexture.SetPixels(blackPixels);
        vortexTexture.Apply();
    }

    void Update()
    {
        if (!hasStarted && Input.anyKeyDown)
        {
            hasStarted = true;
            StartCoroutine(RunIntroSequence());
        }

        if (hasStarted)
            UpdateVortexEffect();
    }

    private IEnumerator RunIntroSequence()
    {
        while (whiteAlpha < 1f)
        {
            whiteAlpha += Time.deltaTime * whiteFadeInSpeed;
            // Color.Lerp clamps its factor, so an overshoot past 1 on the last frame still gives
            // pure white; the lines after the loop pin both values exactly.
            displayImage.color = Color.Lerp(Color.black, Color.white, whiteAlpha);
            yield return null;
        }
        displayImage.color = Color.white;
        whiteAlpha = 1f;

        foreach (var go in shitToDisable)
        {
            if (go != null)
                go.SetActive(false);
        }
        foreach (var go in shitToEnable)
        {
            if (go != null)
                go.SetActive(true);
        }

       
        while (whiteAlpha > 0f)
        {
            whiteAlpha -= Time.deltaTime * whiteFadeOutSpeed;
            // displayImage.color stays white from here on, so the visible change comes from the
            // texture itself moving from white to the swirl as this rises to 1.
            vortexVisibility = 1f - whiteAlpha;
            yield return null;
        }

        vortexVisibility = 1f;
        whiteAlpha = 0f;
    }

    private void UpdateVortexEffect()
    {
        vortexTimer += Time.deltaTime * 0.8f;

        int w = vortexTexture.width;
        Color[] pixels = new Color[w * w];

        for (int y = 0; y < w; y++)
        {
            for (int x = 0; x < w; x++)
            {
                float u = 2f * x / w - 1f;
                float v = 2f * y / w - 1f;

                float angle = Mathf.Atan2(v, u) / (2f * Mathf.PI);
                float radius = Mathf.Sqrt(u * u + v * v);

                float swirlStrength = 0.5f;
                // The 0.05 keeps this term finite at the centre pixel, where radius is 0, giving
                // 10 there; at radius 1 it adds about 0.48.
                float swirl = angle + (swirlStrength / (radius + 0.05f)) + vortexTimer;

                // Darkens the centre: radius 0 gives black, and any radius of about 0.67 or more
                // gives full brightness.
                float edgeDarkness = Mathf.SmoothStep(0f, 1f, radius * 1.5f);

                // The C# remainder keeps the sign of the dividend, so Abs folds a negative swirl
                // back into the 0 to 1 hue range.
                Color swirlColor = Color.HSVToRGB(Mathf.Abs(swirl % 1f), 0.7f, edgeDarkness);

                if (!hasStarted)
                    pixels[y * w + x] = Color.black;  
                else
                    pixels[y * w + x] = Color.Lerp(Color.white, swirlColor, vortexVisibility);
            }
        }

        vortexTexture.SetPixels(pixels);
        vortexTexture.Apply();
    }
}
