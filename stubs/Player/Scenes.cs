// Stand-in for the Unity scenes, which are not written: each scene is built in code with the objects and
// serialized fields a Unity scene would hold. Objects are created inactive, filled, then activated, as a
// loaded scene would be. The tests build the same scenes.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Registers the Boot, Menu and BlobulatorTest builders with EngineHost by name, and Program opens
/// Boot unless a --scene argument names another.
/// </summary>
public static class Scenes
{
    public const string Boot = "Boot";
    public const string Menu = "Menu";
    public const string BlobulatorTest = "BlobulatorTest";

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(Boot, BuildBoot);
        EngineHost.RegisterScene(Menu, BuildMenu);
        EngineHost.RegisterScene(BlobulatorTest, BuildBlobulatorTest);
    }

    public static void BuildBoot()
    {
        new GameObject("Init").AddComponent<Init>();
    }

    public static void BuildMenu()
    {
        const int width = 20, height = 20, planetScale = 5;
        float centre = width * planetScale / 2f;

        // The camera and the world wait behind the intro, which enables them in this order.
        GameObject cameraObject = Inactive("Main Camera");
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 20f;
        cameraObject.transform.position = new Vector3(centre, centre, -400f);
        Playa playa = cameraObject.AddComponent<Playa>();
        playa.maxOrthographicSize = 150f;
        cameraObject.AddComponent<Spacey>();

        new GameObject("Globals").AddComponent<Globals>();
        new GameObject("AssetManager").AddComponent<AssetManager>();
        new GameObject("Discord").AddComponent<Discord>();

        GameObject windowsObject = Inactive("Windows");
        Windows windows = windowsObject.AddComponent<Windows>();
        GameObject exitWindow = Inactive("exit");
        exitWindow.AddComponent<ExitWindow>();
        GameObject actorWindow = Inactive("actor");
        actorWindow.AddComponent<ActorWindow>();
        exitWindow.transform.SetParent(windowsObject.transform);
        actorWindow.transform.SetParent(windowsObject.transform);
        windows.windows = new List<GameObject> { exitWindow, actorWindow };
        windowsObject.SetActive(true);

        GameObject world = Inactive("World");
        Child(world, "Calenda").AddComponent<Calenda>();

        GameObject mapObject = Child(world, "MapBox");
        Tilemap tilemap = mapObject.AddComponent<Tilemap>();
        mapObject.AddComponent<TilemapRenderer>();
        GameObject planet = Child(world, "Planet");
        SpriteRenderer planetSprite = planet.AddComponent<SpriteRenderer>();
        MapGen.MapBox map = mapObject.AddComponent<MapGen.MapBox>();
        map.tilemap = tilemap;
        map.planetType = "";
        map.width = width;
        map.height = height;
        map.planetScale = planetScale;
        map.planetSprite = planetSprite;
        playa.tilemap = tilemap;

        GameObject nationObject = Child(world, "NationGrid");
        Tilemap nationTilemap = nationObject.AddComponent<Tilemap>();
        nationObject.AddComponent<TilemapRenderer>();
        NationGrid nationGrid = nationObject.AddComponent<NationGrid>();
        nationGrid.nationTilemap = nationTilemap;
        nationGrid.nomanslandTile = new Tile();

        RenderModeSystem renderModes = Child(world, "RenderModeSystem").AddComponent<RenderModeSystem>();
        renderModes.shortTilemap = tilemap;
        renderModes.bitchballs = planet;
        renderModes.CoolAssBackground = Child(world, "Backdrop");
        renderModes.testy = true;

        Child(world, "Nature").AddComponent<Nature>();
        Child(world, "TreeManager").AddComponent<TreeManager>();
        Child(world, "ActorManager").AddComponent<ActorManager>();
        Child(world, "SpeciesManager").AddComponent<SpeciesManager>();
        Child(world, "NationManager").AddComponent<NationManager>();
        BuildingManager buildings = Child(world, "BuildingManager").AddComponent<BuildingManager>();
        buildings.balls = Child(world, "Buildings").transform;
        Child(world, "ResourceDropManager").AddComponent<ResourceDropManager>();
        Child(world, "GodpowersManager").AddComponent<GodpowersManager>();
        Child(world, "Toolbar").AddComponent<Toolbar>();
        Child(world, "Tooltips").AddComponent<Tooltips>();
        Child(world, "NationUI").AddComponent<NationUI>();
        Child(world, "ActorDebugOverlay").AddComponent<ActorDebugOverlay>().mainCamera = camera;

        GameObject intro = Inactive("Intro");
        intro.AddComponent<RawImage>();
        IntroSequenceBackground introSequence = intro.AddComponent<IntroSequenceBackground>();
        SetSerialized(introSequence, "shitToDisable", new GameObject[0]);
        SetSerialized(introSequence, "shitToEnable", new[] { cameraObject, world });
        intro.SetActive(true);
    }

    public static void BuildBlobulatorTest()
    {
        GameObject cameraObject = Inactive("Main Camera");
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        cameraObject.SetActive(true);

        new GameObject("BlobulatorTest").AddComponent<BlobulatorTest>();
    }

    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Fills a private [SerializeField], as Unity's scene loader does.
    /// </summary>
    static void SetSerialized(object target, string field, object value)
    {
        // The field is looked up on the object's own type only, so a private field declared in a
        // base class is not found here, while Unity's loader also fills inherited serialized
        // fields; an unknown name makes GetField return null and SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
