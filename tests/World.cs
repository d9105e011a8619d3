using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in singletons, static events and static libraries, as a Unity game does
// within one run, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the Player's scenes the way the start does, after clearing what an earlier test left in the
/// game's static state (the libraries stay registered, as they do within one run).
/// </summary>
static class World
{
    static World()
    {
        Scenes.RegisterAll();
    }

    /// <summary>
    /// A fresh Menu scene, before the intro has been passed.
    /// </summary>
    public static void OpenMenu()
    {
        // Reset destroys silently, so the last run's Discord client is closed as a quit would.
        if (Discord.Instance != null)
            typeof(Discord).GetMethod("OnApplicationQuit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Discord.Instance, null);
        EngineHost.Reset();
        foreach (string name in new[] { "OnDayChanged", "OnMonthChanged", "OnYearChanged" })
            typeof(Calenda).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Calenda.SetTimeScale(1f);
        ActorManager.BlobMassPosition = Vector3.zero;
        ActorManager.BlobmegaMassPosition = Vector3.zero;
        Random.InitState(1234);
        EngineHost.OpenScene(Scenes.Menu);
    }

    /// <summary>
    /// The Menu scene past the intro: the world is built and the game is active.
    /// </summary>
    public static void Start()
    {
        OpenMenu();
        EngineHost.PressKey(KeyCode.Space);
        EngineHost.RunFrames(60);
    }

    /// <summary>
    /// Spawns through ActorManager and runs the frame that lists the actor.
    /// </summary>
    public static Actor Spawn(string id, Vector3 position)
    {
        Actor actor = ActorManager.Instance.Spawn(id, position);
        EngineHost.RunFrame();
        return actor;
    }

    /// <summary>
    /// Runs frames until the calendar has advanced the given number of days.
    /// </summary>
    public static void PassDays(int days)
    {
        int passed = 0;
        System.Action count = () => passed++;
        Calenda.OnDayChanged += count;
        for (int i = 0; i < 100000 && passed < days; i++)
            EngineHost.RunFrame();
        Calenda.OnDayChanged -= count;
    }
}
