/*
 * Drives a Blobulator from input. It is built under this object in Start, emits one blob per frame
 * at the mouse while the left button is held, splits all blobs into four on Space, and is
 * destroyed with this component.
 */
using UnityEngine;

public class BlobulatorTest : MonoBehaviour {
    private Blobulator _blobulator;


    void Start() {
        _blobulator = new Blobulator(transform);
        _blobulator.BlobColor = new Color(0.4f, 0.9f, 0.2f, 0.8f);
        _blobulator.Gravity = 0.5f;
    }

    void Update() {
        _blobulator.Update();
        if (Input.GetMouseButton(0)) {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 startVel = new Vector2(Random.Range(-1f, 1f), Random.Range(2f, 5f));
            _blobulator.EmitBlob(mousePos, startVel, -1f);
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            _blobulator.SplitAllBlobs(4, 3f);
        }
    }

    void OnDestroy() {
        _blobulator.Destroy();
    }
}
