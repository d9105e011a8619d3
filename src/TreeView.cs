using UnityEngine;

public class TreeView : MonoBehaviour {
    private Coroutine _shakeCoroutine;
    private Vector3 _originalPos;

    public void Shake() {
        if (!gameObject.activeInHierarchy) return;
        // Restarting the shake would otherwise leave two coroutines fighting over the position; the
        // stopped one's origin is restored first, so the tree does not drift.
        if (_shakeCoroutine != null) { StopCoroutine(_shakeCoroutine); transform.position = _originalPos; }
        _shakeCoroutine = StartCoroutine(ShakeCoroutine());
    }

    private System.Collections.IEnumerator ShakeCoroutine() {
        // Uses the position at start, which Shake restores before a new shake starts.
        _originalPos = transform.position;
        float duration = 0.3f;
        float timer = 0f;

        while (timer < duration) {
            float randomX = Random.Range(-0.1f, 0.1f);
            float randomY = Random.Range(-0.05f, 0.05f);

            transform.position = _originalPos + new Vector3(randomX, randomY, 0);

            timer += Time.deltaTime;
            yield return null;
        }

        transform.position = _originalPos;
    }

    public void FallOver() {
        if (!gameObject.activeInHierarchy) return;
        // Adding a Rigidbody2D on every call would fail after the first, since only one is allowed
        // per object.
        var rb = gameObject.AddComponent<Rigidbody2D>();
        rb.gravityScale = 1;
        rb.angularVelocity = Random.Range(-200f, 200f);

        var fade = gameObject.AddComponent<FadeAndDelete>();
        fade.fadeTime = 3f;
    }
}
