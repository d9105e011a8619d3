/*
 * Makes a dropped item bob in place, and registers it with ResourceDropManager in Init and
 * unregisters it when it is destroyed.
 */
using UnityEngine;

public class ResourceDropView : MonoBehaviour {
    private ItemAsset item;
    private float floatTime;
    private Vector3 startPos;
    
    private const float FLOAT_SPEED = 2f;
    private const float FLOAT_HEIGHT = 0.25f;

    public ItemAsset GetItem() => item;

    public void Init(ItemAsset item) {
        this.item = item;
        startPos = transform.position;

        var sr = GetComponent<SpriteRenderer>();
        if (sr != null && sr.sprite != null) {
            Vector2 spriteSize = sr.sprite.bounds.size;
            float targetSize = 0.3f;
            // Each axis is scaled separately so the sprite spans 0.3 world units both ways; a
            // sprite 0.64 units wide gets scale 0.46875.
            float scaleX = targetSize / spriteSize.x;
            float scaleY = targetSize / spriteSize.y;
            transform.localScale = new Vector3(scaleX, scaleY, 1f);
        }

        ResourceDropManager.Instance.Register(this);
    }

    private void OnDestroy() {
        ResourceDropManager.Instance?.Unregister(this);
    }

    private void Update() {
        floatTime += Time.deltaTime * FLOAT_SPEED;
        // The item bobs 0.25 above and below its spawn point, with a period of π seconds at
        // FLOAT_SPEED 2.
        transform.position = startPos + Vector3.up * Mathf.Sin(floatTime) * FLOAT_HEIGHT;
    }
}
