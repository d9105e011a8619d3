/*
 * Keeps the world's list of live actors and drives them every frame. Update ticks the actors, then
 * applies queued spawns and deaths, then creates, updates or destroys one view object per actor.
 * Spawn never touches the live list directly: new actors wait in a queue until the next apply
 * step, and dead actors found while ticking wait in a removal queue. The day event from Calenda
 * advances every listed actor by one day. Blob fusion scans the live list for blobs near a mass
 * point, removes a set number of them at once and spawns one larger blob there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using DiscordRPC;

/// <summary>
/// Holds every live actor. Spawns are queued and added once per frame.
/// </summary>
public class ActorManager : MonoBehaviour
{
    public static ActorManager Instance { get; private set; }

    /// <summary>
    /// Target point for gathering blobs; ChooseBlobMass sets it and a successful TryBlobFusion
    /// resets it to zero.
    /// </summary>
    public static Vector3 BlobMassPosition = Vector3.zero;
    /// <summary>
    /// Same guard as blobFusionInProgress, but for the mega-to-zilla fusion.
    /// </summary>
    private bool blobmegaFusionInProgress = false;
    public enum BlobMassType
    {
        Mega,
        Zilla
    }
    /// <summary>
    /// Padding in viewport units, where 0 to 1 spans the screen; a value of 2 accepts points up to
    /// two screen widths or heights past each edge.
    /// </summary>
    public float viewPadding = 2f;
    public bool viewCulling = false;

    private readonly List<Actor> _actors = new();
    /// <summary>
    /// Actors from Spawn wait here and join _actors in ApplyActorAddsAndRemoves, so the live list
    /// does not grow during the tick loop.
    /// </summary>
    private readonly List<Actor> _actorsToAdd = new();
    /// <summary>
    /// Dead actors collected while ticking; they are removed only after the tick loop ends.
    /// </summary>
    private readonly List<Actor> _actorsToRemove = new();
    /// <summary>
    /// One view for each actor currently shown; entries are created lazily and dropped when the
    /// actor is hidden or removed.
    /// </summary>
    private readonly Dictionary<Actor, ActorView> _views = new();
    /// <summary>
    /// True only while TryBlobFusion removes blobs and spawns the mega blob, so a nested call
    /// during that span returns at once.
    /// </summary>
    private bool blobFusionInProgress = false;
    [SerializeField]
    private int actorCount;

    /// <summary>
    /// Which batch ticks this frame, cycling from 0 to TICK_BATCHES - 1.
    /// </summary>
    private int tickIndex;
    /// <summary>
    /// Number of frames a full pass over all actors is split into; with 1, every actor ticks every
    /// frame.
    /// </summary>
    private const int TICK_BATCHES = 1;
    private Camera mainCam;

    private void Awake()
    {
        // A second manager destroys itself, so only the first instance stays and survives scene
        // loads.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        mainCam = Camera.main;

        // Day ticks reach only actors already in _actors, not those still queued in _actorsToAdd.
        Calenda.OnDayChanged += AdvanceAllActorsOneDay;
    }

    private void Update()
    {
        if (!Globals.IsActive) return;

        float dt = Time.deltaTime;

        // The order matters: deaths found while ticking are removed before views update, and new
        // spawns get a view in the same frame they join.
        TickAllActors(dt);
        ApplyActorAddsAndRemoves();
        UpdateViews();
    }

    private void TickAllActors(float dt)
    {
        int count = _actors.Count;
        if (count == 0) return;

        // For example, 10 actors and 4 batches give a batchSize of 3, so the batches cover indices
        // 0-2, 3-5, 6-8 and 9.
        int batchSize = Mathf.CeilToInt(count / (float)TICK_BATCHES);
        int start = tickIndex * batchSize;
        int end = Mathf.Min(start + batchSize, count);

        // Fusion removes blobs at once, so the list can shrink during this loop.
        for (int i = start; i < end && i < _actors.Count; i++)
        {
            var actor = _actors[i];
            // Each actor ticks once per TICK_BATCHES frames, so it receives that many frames'
            // worth of time.
            actor.Tick(dt * TICK_BATCHES);
            if (actor.IsDead)
                _actorsToRemove.Add(actor);
        }

        tickIndex = (tickIndex + 1) % TICK_BATCHES;
    }


    private void ApplyActorAddsAndRemoves()
    {
        if (_actorsToAdd.Count > 0)
        {
            _actors.AddRange(_actorsToAdd);
            _actorsToAdd.Clear();
        }

        if (_actorsToRemove.Count > 0)
        {
            for (int i = 0; i < _actorsToRemove.Count; i++)
            {
                // RemoveActor also destroys the actor's view, if it has one.
                RemoveActor(_actorsToRemove[i]);
            }
            _actorsToRemove.Clear();
        }

        actorCount = _actors.Count;
    }

    private void AdvanceAllActorsOneDay()
    {
        for (int i = 0; i < _actors.Count; i++)
            _actors[i].AdvanceOneDay();
    }
    private void UpdateViews()
    {
        // Far mode hides every actor and destroys all existing views; with culling on, an
        // off-screen actor loses its view and gets a new one when it comes back into range.
        bool far = RenderModeSystem.Instance.CurrentMode == GameRenderMode.FarMode;

        for (int i = 0; i < _actors.Count; i++)
        {
            Actor actor = _actors[i];
            bool visible = !viewCulling || IsVisible(actor.position);

            if (far || !visible)
            {
                if (_views.TryGetValue(actor, out var view))
                    DestroyView(actor, view);

                continue;
            }

            // A view is created the first time an actor is both in near mode and visible.
            if (!_views.TryGetValue(actor, out var _))
                CreateView(actor);

            _views[actor].UpdateView();
        }
    }

    private bool IsVisible(Vector3 worldPos)
    {
        Vector3 viewport = mainCam.WorldToViewportPoint(worldPos);
        // z > 0 rejects points behind the camera; x and y are viewport fractions, so with padding
        // 2 a point at x = -1.5 still passes.
        return viewport.z > 0f &&
               viewport.x > -viewPadding && viewport.x < 1f + viewPadding &&
               viewport.y > -viewPadding && viewport.y < 1f + viewPadding;
    }

    private void CreateView(Actor actor)
    {
        if (actor == null) return;

        GameObject go = new GameObject(actor.actorName);
        ActorView view;

        // Blob actors get the BlobActorView component and all others the base ActorView; both are
        // initialised and stored the same way.
        if (actor.isBlob)
        {
            view = go.AddComponent<BlobActorView>();
            Debug.Log("[ActorManager] Created BlobView for " + actor.actorName);
        }
        else
        {
            view = go.AddComponent<ActorView>();
            Debug.Log("[ActorManager] Created StandardView for " + actor.actorName);
        }

        view.Init(actor);
        _views[actor] = view;
    }

    private void DestroyView(Actor actor, ActorView view)
    {
        // The dictionary entry is removed first; the null check covers a GameObject that was
        // already destroyed.
        _views.Remove(actor);
        if (view != null) Destroy(view.gameObject);
    }

    /// <summary>
    /// Finds the actor asset by id and returns null when none matches; the size lookup may leave
    /// size null. Gender is a coin flip on Random.value. The actor is only queued, so it is absent
    /// from GetAllActors and the counts until the next ApplyActorAddsAndRemoves.
    /// </summary>
    public Actor Spawn(string id, Vector3 pos, bool isBaby = false, Actor parent = null, bool isEgg = false)
    {
        ActorAsset asset = AssetManager.Instance.actors.FirstOrDefault(a => a.id == id);
        if (asset == null)
        {
            return null;
        }

        SizeAsset size = AssetManager.Instance.sizes.FirstOrDefault(s => s.id == asset.sizeid);
        Gender gender = UnityEngine.Random.value > 0.5f ? Gender.Male : Gender.Female;
        Actor actor = new Actor(asset, pos, gender, isBaby, isEgg) { size = size };

        if (isBaby)
        {
            // Babies record their state and their parent on the blackboard; the parent may be
            // null.
            actor.blackboard.Set("isBaby", true);
            actor.blackboard.Set("parent", parent);
        }


        _actorsToAdd.Add(actor);

        return actor;
    }

    public void RemoveActor(Actor actor)
    {
        // Removes from the live list directly rather than through the queue; it does nothing if
        // the actor is not listed.
        _actors.Remove(actor);

        if (_views.TryGetValue(actor, out var view))
            DestroyView(actor, view);
    }

    public int GetBlobCount()
    {
        int count = 0;
        // Counts over the live list, so dead blobs still awaiting removal are included.
        for (int i = 0; i < _actors.Count; i++)
            if (_actors[i].isBlob) count++;

        return count;
    }

    public int GetMegaBlobCount()
    {
        int count = 0;
        for (int i = 0; i < _actors.Count; i++)
            if (_actors[i].asset != null && _actors[i].asset.id == "blobmega") count++;

        return count;
    }
    /// <summary>
    /// Only the position is stored; blobType appears in the log message and nowhere else.
    /// </summary>
    public void ChooseBlobMass(Vector3 position, BlobMassType blobType)
    {
        BlobMassPosition = position;
        Debug.Log($"[Blob] Mass target set to {position} ({blobType})");
    }

    public void TryBlobFusion(Vector3 massPos, float radius, int required)
    {
        if (blobFusionInProgress) return;

        List<Actor> blobs = new List<Actor>();
        // Distances are compared squared to avoid a square root: a radius of 3 gives r2 = 9, and a
        // blob offset by (2, 2, 0) has sqrMagnitude 8, so it is in range.
        float r2 = radius * radius;

        for (int i = 0; i < _actors.Count; i++)
        {
            Actor actor = _actors[i];
            if (!actor.isBlob || actor.IsDead) continue;

            if ((actor.position - massPos).sqrMagnitude <= r2)
                blobs.Add(actor);

        }

        if (blobs.Count < required) return;

        blobFusionInProgress = true;

        // Removes the first required blobs in list order, not the nearest ones; any extra blobs in
        // range stay.
        for (int i = 0; i < required; i++)
        {
            RemoveActor(blobs[i]);
        }

        // The new mega blob is queued and joins the world at the next apply step.
        Spawn("blobmega", massPos);

        BlobMassPosition = Vector3.zero;
        blobFusionInProgress = false;

        Debug.Log("[Blob] Mega Blob formed.");
    }
    public void TryBlobmegaFusion(Vector3 massPos, float radius, int required)
    {
        if (blobmegaFusionInProgress) return;

        List<Actor> megaBlobs = new List<Actor>();
        float r2 = radius * radius;

        for (int i = 0; i < _actors.Count; i++)
        {
            Actor actor = _actors[i];
            if (actor.IsDead) continue;
            // Only live actors whose asset id is exactly blobmega qualify.
            if (actor.asset == null || actor.asset.id != "blobmega") continue;

            if ((actor.position - massPos).sqrMagnitude <= r2)
                megaBlobs.Add(actor);
        }

        if (megaBlobs.Count < required) return;

        blobmegaFusionInProgress = true;

        for (int i = 0; i < required; i++)
        {
            RemoveActor(megaBlobs[i]);
        }

        Spawn("blobzilla", massPos);

        BlobmegaMassPosition = Vector3.zero;
        blobmegaFusionInProgress = false;

        Debug.Log("[Blob] BLOBZILLA HAS FORMED.");
    }

    /// <summary>
    /// Mass target for the mega stage; a successful TryBlobmegaFusion resets it to zero.
    /// </summary>
    public static Vector3 BlobmegaMassPosition = Vector3.zero;

    /// <summary>
    /// Returns the backing list itself rather than a copy, so it changes as actors are applied or
    /// removed and never holds queued spawns.
    /// </summary>
    public IReadOnlyList<Actor> GetAllActors() => _actors;
}
