using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Orthographic map camera with keyboard pan, scroll zoom and right-button drag, all kept inside
/// the tilemap's bounds.
/// </summary>
[RequireComponent(typeof(Camera))]
public class Playa : MonoBehaviour
{
    public Tilemap tilemap; // Drag your big Tilemap here or it will try to find one at runtime

    public float moveSpeed = 15f;          // units per second
    public float zoomSpeed = 8f;           // sensitivity to scroll
    public float minOrthographicSize = 3f; // min zoom (closer)
    public float maxOrthographicSize = 40f;// max zoom (further out)
    public Vector2 padding = new Vector2(0.1f, 0.1f); // padding inside the bounds (world units)
    public bool centerOnSmallMap = true;   // if true, center camera when map smaller than view

    public float dragSpeed = 0.2f;

    private Camera _camera;
    private Bounds _mapWorldBounds;        // cached world-space bounds of tilemap
    private bool _boundsValid = false;
    private float _targetOrtho;

    private Vector3 _lastMousePos;
    private bool _dragging = false;

    void Awake()
    {
        _camera = GetComponent<Camera>();
        _camera.orthographic = true;
        _targetOrtho = _camera.orthographicSize;
    }

    void Start()
    {
        // cache bounds if tilemap assigned, otherwise try find tilemap now
        TryFindTilemap();
        // Bounds are read one frame later so a tilemap filled during the first frame is measured
        // at its final size.
        StartCoroutine(InitCameraAfterTilemap());
    }

    IEnumerator InitCameraAfterTilemap()
    {
        // wait one frame if needed (important when tilemap built at play)
        yield return null;
        RecalculateMapBounds();

        // initial clamp so camera doesn't start outside bounds
        transform.position = GetClampedPosition(transform.position);
    }

    void Update()
    {
        // All camera input is ignored while the game is inactive.
        if (!Globals.IsActive) return;

        // If no tilemap assigned check if it appeared later
        if (tilemap == null) TryFindTilemap();

        HandleZoom();
        HandleMovement();
        HandleDrag();
    }

    void HandleZoom()
    {
        // Mouse scroll (1 per notch typically)
        float scroll = Input.mouseScrollDelta.y; // Unity: positive = scroll up
        if (Mathf.Abs(scroll) > 0.001f)
        {
            // scroll up => zoom in (smaller ortho size)
            _targetOrtho -= scroll * zoomSpeed * (_targetOrtho * 0.1f); // multiply by targetOrtho for nicer steps
            _targetOrtho = Mathf.Clamp(_targetOrtho, minOrthographicSize, maxOrthographicSize);
        }

        // smooth to target
        _camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, _targetOrtho, 0.2f);
    }

    void HandleMovement()
    {
        // Keyboard WASD / Arrow keys (axis)
        Vector2 input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalized only when longer than 1, so diagonals are not faster while analogue input
        // below full tilt is kept.
        if (input.sqrMagnitude > 1f) input.Normalize();

        // Move in world plane
        Vector3 worldDelta = new Vector3(input.x, input.y, 0f) * moveSpeed * Time.deltaTime;

        Vector3 desired = transform.position + worldDelta;

        Vector3 clamped = GetClampedPosition(desired);
        transform.position = clamped;
    }

    void TryFindTilemap()
    {
        if (tilemap != null) return;
        // prefer the MapBox tilemap
        MapGen.MapBox mapBox = FindObjectOfType<MapGen.MapBox>();
        if (mapBox != null)
        {
            tilemap = mapBox.tilemap;
        }

        if (tilemap == null)
        {
            // fallback: use any Tilemap in the scene
            tilemap = FindObjectOfType<Tilemap>();
        }
    }

    /// <summary>
    /// Calculate world bounds of tilemap based on its localBounds and transform.
    /// Call after your tilemap is fully built (if generated at play).
    /// </summary>
    public void RecalculateMapBounds()
    {
        if (tilemap == null) return;

        Bounds localB = tilemap.localBounds; // bounds in tilemap local space
                                             // convert to world bounds using TransformPoint on the min/max corners

        Vector3 worldMin = tilemap.transform.TransformPoint(localB.min);
        Vector3 worldMax = tilemap.transform.TransformPoint(localB.max);

        // Only the two corners are transformed, which assumes the tilemap is not rotated.
        _mapWorldBounds.SetMinMax(worldMin, worldMax);
        _boundsValid = true;
    }

    /// <summary>
    /// Clamps the camera centre, not its edges, so up to half a view can show past the map border.
    /// </summary>
    Vector3 GetClampedPosition(Vector3 desired)
    {
        // Before bounds are known, positions pass through unchanged.
        if (!_boundsValid) return desired;

        // half-size of camera view in world units
        float halfHeight = _camera.orthographicSize;
        float halfWidth = halfHeight * _camera.aspect;

        Vector3 min = _mapWorldBounds.min + (Vector3)padding;
        Vector3 max = _mapWorldBounds.max - (Vector3)padding;

        // desired clamp (center of camera)
        float clampedX = Mathf.Clamp(desired.x, min.x, max.x);
        float clampedY = Mathf.Clamp(desired.y, min.y, max.y);

        // If map smaller than view in one dimension, optionally center camera on that axis
        if (centerOnSmallMap)
        {
            // When the padded map is smaller than the view on an axis, the camera is held at the
            // map centre on that axis.
            bool mapNarrowerX = (max.x - min.x) < (halfWidth * 2f);
            bool mapNarrowerY = (max.y - min.y) < (halfHeight * 2f);

            if (mapNarrowerX)
                clampedX = _mapWorldBounds.center.x;
            if (mapNarrowerY)
                clampedY = _mapWorldBounds.center.y;
        }

        return new Vector3(clampedX, clampedY, desired.z);
    }

    void HandleDrag()
    {
        // Start
        if (Input.GetMouseButtonDown(1))
        {
            _dragging = true;
            _lastMousePos = Input.mousePosition;
        }

        // End
        if (Input.GetMouseButtonUp(1))
        {
            _dragging = false;
        }

        if (!_dragging) return;

        // Mouse delta (in screen pixels)
        Vector3 delta = Input.mousePosition - _lastMousePos;
        _lastMousePos = Input.mousePosition;

        // Convert to world movement based on zoom
        Vector3 worldDelta = new Vector3(-delta.x, -delta.y, 0f);

        // scale by orthoSize so zoomed-in = slower movement
        float scale = _camera.orthographicSize * dragSpeed * Time.deltaTime;

        Vector3 moveVec =
            (_camera.transform.right * worldDelta.x + _camera.transform.up * worldDelta.y) * scale;

        Vector3 desired = transform.position + moveVec;
        Vector3 clamped = GetClampedPosition(desired);
        transform.position = clamped;
    }
}
