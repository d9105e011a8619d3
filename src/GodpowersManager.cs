/*
 * Holds the one godpower the player has selected and applies it to map tiles clicked with the left
 * mouse button. A plain click fires once, on the press; holding Shift repeats it while the button
 * stays down. Each use turns the mouse position into a tile through MapBox and passes the cell,
 * the tile and the power to the power's onTileClicked callback.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.EventSystems;

public class GodpowersManager : MonoBehaviour
{
    public GodpowerAsset _activeGodpower;

    private float repeatTimer;
    private const float RepeatInterval = 0.01f;

    public static GodpowersManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _activeGodpower = null;

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ActivateGodpower(string id)
    {
        // Choosing the active power again deselects it; an unknown id also leaves no power
        // selected.
        if (_activeGodpower != null && _activeGodpower.id == id)
        {
            _activeGodpower = null;
            return;
        }

        _activeGodpower = AssetManager.Instance.powers.FirstOrDefault(p => p.id == id);
    }

    public bool IsActive(string id)
    {
        return _activeGodpower != null && _activeGodpower.id == id;
    }

    private void Update()
    {
        if (_activeGodpower == null) return;

        // Clicks over UI elements are ignored, so they do not reach the map.
        if (EventSystem.current != null &&
            EventSystem.current.IsPointerOverGameObject())
            return;

        bool pressed = Input.GetMouseButton(0);
        bool justPressed = Input.GetMouseButtonDown(0);
        bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        if (!pressed)
        {
            repeatTimer = 0f;
            return;
        }

        // With Shift held, the timer counts down and fires once it reaches zero, then restarts at
        // RepeatInterval; a 60 fps frame of about 0.017 s exceeds 0.01, so it fires every frame.
        if (shift)
        {
            repeatTimer -= Time.deltaTime;
            if (repeatTimer > 0f) return;
            repeatTimer = RepeatInterval;
        }
        else if (!justPressed)
        {
            return;
        }

        var cam = Camera.main;
        if (cam == null) return;

        Vector3 mouseWorld = cam.ScreenToWorldPoint(Input.mousePosition);

        MapGen.MapBox mapBox = MapGen.MapBox.instance;
        if (mapBox == null) return;

        TileBase tile = mapBox.GetTileAtWorldPosition(mouseWorld, out Vector3Int cellPos);
        // A click where no tile exists does nothing.
        if (tile != null)
            OnTileClicked(cellPos, tile);
    }

    public void OnTileClicked(Vector3Int pos, TileBase tile)
    {
        _activeGodpower?.onTileClicked?.Invoke(pos, tile, _activeGodpower);
    }
}
