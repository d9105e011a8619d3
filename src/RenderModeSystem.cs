/*
 * Switches the scene between a far view and a short view by toggling what is rendered, and exposes
 * itself through a static Instance that Spacey reads each frame. Start always enters far mode;
 * Update switches modes when the camera's orthographic size crosses farModeZoom, but only while
 * testy is true.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class RenderModeSystem : MonoBehaviour {
    public static RenderModeSystem Instance { get; private set; }

    public Tilemap shortTilemap;
    public GameObject bitchballs;
    public GameObject treesRoot;
    public GameObject CoolAssBackground;

    public float farModeZoom = 100f;

    public GameRenderMode CurrentMode { get; private set; }

    private Camera cam;
    private MapGen.MapBox map;
    public bool testy = false;
    void Awake() {
        Instance = this;
        cam = Camera.main;
    }

    void Start() {
        map = MapGen.MapBox.instance;

        // Startläge: Far mode
        SetMode(GameRenderMode.FarMode);
    }

    void Update() {
        if (cam == null) return;
        if (!testy) return;

        // Automatiskt byte vid zoom-trösklar
        if (cam.orthographicSize >= farModeZoom && CurrentMode != GameRenderMode.FarMode)
        {
            // A size equal to farModeZoom counts as far; the CurrentMode checks make SetMode run
            // once per crossing rather than every frame.
            SetMode(GameRenderMode.FarMode);
        }
        else if (cam.orthographicSize < farModeZoom && CurrentMode != GameRenderMode.ShortMode)
        {
            SetMode(GameRenderMode.ShortMode);
        }
    }

    void SetMode(GameRenderMode mode) {
        CurrentMode = mode;

        bool farmode = mode == GameRenderMode.FarMode;

        // Far mode hides the short tilemap, trees and background, enables the sprite, and sets
        // NationGrid's renderGrid to true; short mode inverts each of these.
        shortTilemap.GetComponent<TilemapRenderer>().enabled = !farmode;
        bitchballs.GetComponent<SpriteRenderer>().enabled = farmode;
        NationGrid.Instance.renderGrid = farmode;
        NationGrid.Instance.UpdateRendering();
        if (treesRoot != null) treesRoot.SetActive(!farmode);
        if (CoolAssBackground != null) CoolAssBackground.SetActive(!farmode);
    }
}
