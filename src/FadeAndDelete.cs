using UnityEngine;

/// <summary>
/// Fades the object's sprite out over fadeTime seconds, then destroys the object.
/// </summary>
public class FadeAndDelete : MonoBehaviour
{
    public float fadeTime;

    private SpriteRenderer spriteRenderer;
    private float startAlpha;
    private float elapsed;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        startAlpha = spriteRenderer.color.a;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;

        Color color = spriteRenderer.color;
        color.a = startAlpha * (1f - Mathf.Clamp01(elapsed / fadeTime));
        spriteRenderer.color = color;

        if (elapsed >= fadeTime)
            Destroy(gameObject);
    }
}
