/*
 * Shows the running game in Discord Rich Presence through the DiscordRPC client. Start creates and
 * initialises the client, and Update rebuilds the presence every updateInterval seconds while
 * calling client.Invoke every frame. Quitting clears the presence and disposes the client. Each
 * presence reads world totals from the actor and nation managers, the planet asset and the active
 * godpower, and falls back to defaults when a manager is missing.
 */
using UnityEngine;
using DiscordRPC;
using System.Linq;

public class Discord : MonoBehaviour
{
    public static Discord Instance;

    [SerializeField] private string applicationId = "YOUR_DISCORD_APPLICATION_ID";
    [SerializeField] private float updateInterval = 1f;

    private DiscordRpcClient client;
    private System.DateTime startTime;
    private float updateTimer;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Taken once, so the elapsed time shown counts from startup.
        startTime = System.DateTime.UtcNow;

        client = new DiscordRpcClient(applicationId);
        client.Initialize();

        UpdatePresence();
    }

    private void Update()
    {
        if (client == null)
            return;

        // The timer resets to zero instead of subtracting the interval, so any time past the
        // interval is dropped.
        updateTimer += Time.deltaTime;
        if (updateTimer >= updateInterval)
        {
            updateTimer = 0f;
            UpdatePresence();
        }

        // Lets the client process its queued events; this runs every frame, not only when the
        // presence is rebuilt.
        client.Invoke();
    }

    private void UpdatePresence()
    {
        int population = ActorManager.Instance != null ? ActorManager.Instance.GetAllActors().Count : 0;
        int nations = NationManager.Instance != null ? NationManager.Instance.nations.Count : 0;
        // Provinces are summed across every nation.
        int provinces = 0;

        if (NationManager.Instance != null)
        {
            foreach (var n in NationManager.Instance.nations)
                provinces += n.provinces.Count;
        }

        string planetType =
            MapGen.MapBox.instance != null
            ? MapGen.MapBox.instance.planetType
            : "Unknown World";

        // Falls back to the raw planet type id when no matching planet asset exists.
        PlanetAsset planet = AssetManager.Instance.planets.FirstOrDefault(p => p.id == planetType);

        string details = $"On {(planet != null ? planet.planetName : planetType)} planet";

        if (GodpowersManager.Instance != null)
        {
            var power = GodpowersManager.Instance._activeGodpower;
            if (power != null)
            {
                // Uses the power's name, or its id if the name is blank; nothing is appended when
                // both are blank.
                string powerName = !string.IsNullOrWhiteSpace(power.name) ? power.name : power.id;
                if (!string.IsNullOrWhiteSpace(powerName))
                    details += $" • Using {powerName}";
            }
        }

        var presence = new RichPresence
        {
            Details = details,
            State = $"{population} Actors | {nations} Nations | {provinces} Provinces",
            Timestamps = new Timestamps(startTime),
            Assets = new Assets
            {
                LargeImageKey = "infiniteboxw",
                LargeImageText = planetType
            }
        };
        
        client.SetPresence(presence);
    }

    private void OnApplicationQuit()
    {
        if (client != null)
        {
            client.ClearPresence();
            client.Dispose();
            client = null;
        }
    }
}
