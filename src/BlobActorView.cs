/*
 * Renders an actor as a soft blob of 30 fluid particles driven by a Blobulator, which Init sets up
 * once and each UpdateView call steers towards the actor's position, trailing behind its motion.
 * Init subscribes to the actor's damage and death events. Damage splits the particles and flashes
 * red. Death stops further updates, bursts the blob, fades it out over 1.5 seconds, and then
 * removes the actor and this object. A trigger collider and tooltip target are attached at init,
 * with the HP entry refreshed on each update, and OnDestroy unsubscribes the handlers and tears
 * down the blob.
 */
using System.Collections;
using UnityEngine;

public class BlobActorView : ActorView
{
    private Blobulator _blobulator;
    public Actor actor;
    /// <summary>
    /// Set by HandleDeath; once true, UpdateView and HandleDamaged return at once so the death
    /// animation runs undisturbed.
    /// </summary>
    private bool dying = false;
    private bool isHovering = false;
    /// <summary>
    /// Species colour cached once in Init; FlashColor and ResetHighlight fall back to it, so an
    /// iridescent species keeps the hue sampled at Init time.
    /// </summary>
    private Color _baseColor;
    private const int PARTICLE_COUNT = 30;
    private const float REFORM_SPEED = 5f;
    private SpecialTooltipTarget tooltipData;
    private BoxCollider2D clickCollider;
    /// <summary>
    /// Actor position from the previous UpdateView at the fixed view depth, used to derive
    /// _actorVelocity in units per second.
    /// </summary>
    private Vector3 _lastActorPos;
    private Vector3 _actorVelocity;

    public override void Init(Actor actor)
    {
        // With a null actor nothing is created, so _blobulator stays null and UpdateView returns
        // early.
        if (actor == null) return;
        this.actor = actor;

        _blobulator = new Blobulator(transform);
        _blobulator.EnableSurfaceTension = true;
        _blobulator.CohesionForce = 8f;
        _blobulator.Gravity = 0f;
        _blobulator.Dampen = 0.3f;
        _baseColor = GetSpeciesColor();
        _blobulator.BlobColor = _baseColor;
        // Eggs and babies both use babySize and anything else uses adultSize; the blob starts at
        // 80% of it, e.g. an adult size of 2 gives a start size of 1.6 and a click box of 2 by 2.
        float size = actor.IsEgg ? actor.size.babySize : actor.IsBaby ? actor.size.babySize : actor.size.adultSize;
        _blobulator.BlobStartSize = size * 0.8f;

        // Spawn particles
        for (int i = 0; i < PARTICLE_COUNT; i++)
        {
            // Each particle spawns within 0.2 units of the actor so cohesion can gather them into
            // one blob.
            Vector2 offset = Random.insideUnitCircle * 0.2f;
            Vector3 spawnPos = new Vector3(actor.position.x + offset.x, actor.position.y + offset.y, actor.position.z);
            _blobulator.EmitBlob(spawnPos, Vector2.zero, -1f);
        }

        // Start velocity tracking from the actor's current position
        _lastActorPos = new Vector3(actor.position.x, actor.position.y, -398.9336f);

        // Add clickable area
        clickCollider = gameObject.AddComponent<BoxCollider2D>();
        clickCollider.size = new Vector2(size, size);
        clickCollider.isTrigger = true;

        tooltipData = gameObject.AddComponent<SpecialTooltipTarget>();
        tooltipData.title = actor.actorName;
        tooltipData.fieldNames = new System.Collections.Generic.List<string>
        {
            "Name",
            "Gender",
            "HP"
        };
        // Entries line up by index with fieldNames, and UpdateView rewrites index 2 as the HP
        // value, so reordering either list would put health under another label.
        tooltipData.fieldValues = new System.Collections.Generic.List<string>
        {
            actor.actorName,
            actor.gender.ToString(),
            $"{actor.currentHealth}/{actor.asset.stats.GetInt("health")}"
        };

        // OnDestroy removes these handlers again.
        actor.OnDamaged += HandleDamaged;
        actor.OnDeath += HandleDeath;
    }

    public override void UpdateView()
    {
        if (dying || _blobulator == null) return;

        // Follow the actor
        Vector3 targetPos = new Vector3(actor.position.x, actor.position.y, -398.9336f);
        // Velocity is the change in position since the last call divided by frame time, e.g.
        // moving 0.1 units in a 0.02 s frame gives 5 units per second.
        _actorVelocity = (targetPos - _lastActorPos) / Time.deltaTime;
        _lastActorPos = targetPos;
        transform.position = targetPos;
        _blobulator.ApplyFluidPhysics(targetPos, 2.5f);

        // Pull the blob slightly behind the direction of movement
        float lagFactor = 0.15f;
        Vector3 lag = _actorVelocity * lagFactor;
        // The pull target trails the actor by 15% of its velocity, so at 5 units per second the
        // blob is drawn 0.75 units behind; a sleeping actor is pulled six times more weakly.
        Vector3 pullTarget = targetPos - lag;
        float pullStrength = actor.sleeping ? 0.5f : 3f;
        _blobulator.PullTowards(pullTarget, pullStrength);
        _blobulator.ApplyVelocityStretch(_actorVelocity, 1.2f);

        if (tooltipData != null)
        {
            // Keeps the tooltip's HP line current, with the maximum taken from the asset's health
            // stat.
            tooltipData.fieldValues[2] = $"{actor.currentHealth}/{actor.asset.stats.GetInt("health")}";
        }
        HandleHover();
    }

    private void HandleDamaged(int amount)
    {
        // Ignores hits after death so the fading blob isn't split again or recoloured.
        if (dying) return;

        // Damage splits the blob apart
        _blobulator.SplitAllBlobs(2, 4f);

        StartCoroutine(FlashColor(Color.red, 0.2f));
    }

    private void HandleDeath()
    {
        // Set before the coroutine starts so UpdateView stops pulling the bursting particles back
        // together.
        dying = true;
        StartCoroutine(DeathAnimation());
    }

    private IEnumerator DeathAnimation()
    {
        // Surface tension is switched off so the split pieces fly apart instead of merging again.
        _blobulator.EnableSurfaceTension = false;
        // Burst outwards
        _blobulator.SplitAllBlobs(3, 6f);

        // Fade out alpha over time
        float time = 0f;
        float duration = 1.5f;
        while (time < duration)
        {
            Color c = _blobulator.BlobColor;
            // Alpha falls linearly from 1 to 0, e.g. 0.5 at 0.75 s into the 1.5 s fade.
            c.a = Mathf.Lerp(1f, 0f, time / duration);
            _blobulator.SetColor(c);
            time += Time.deltaTime;
            yield return null;
        }

        // Removal and destruction run only after the fade loop has finished.
        ActorManager.Instance.RemoveActor(actor);
        _blobulator.Destroy();
        Destroy(gameObject);
    }

    private IEnumerator FlashColor(Color flashColor, float duration)
    {
        _blobulator.SetColor(flashColor);
        yield return new WaitForSeconds(duration);
        // Restores the hover yellow if the pointer is still over the blob, otherwise the species
        // colour.
        _blobulator.SetColor(isHovering ? Color.yellow : _baseColor);
    }

    // ------------------------------
    // Tooltip and Hover / Inspector
    // ------------------------------

    public override void HandleHover()
    {
    }

    private void Highlight()
    {
        _blobulator.SetColor(Color.yellow);
    }

    private void ResetHighlight()
    {
        _blobulator.SetColor(_baseColor);
    }

    private void ShowTooltip()
    {
        if (tooltipData != null)
        {
            string infoString = "";
            // Pairs names with values up to the shorter list, one "Name: value" line each; TrimEnd
            // then drops the final newline.
            for (int i = 0; i < Mathf.Min(tooltipData.fieldNames.Count, tooltipData.fieldValues.Count); i++)
            {
                infoString += tooltipData.fieldNames[i] + ": " + tooltipData.fieldValues[i] + "\n";
            }
            Tooltips.Instance.ShowTooltip(tooltipData.title, infoString.TrimEnd(), true, gameObject);
        }
    }

    private void HideTooltip()
    {
        Tooltips.Instance.HideTooltip(gameObject);
    }

    private void OpenActorWindow()
    {
        // Passing true lets this find a window that is currently inactive; that window is
        // activated before the actor is set.
        ActorWindow window = FindObjectOfType<ActorWindow>(true); // include inactive
        if (window == null) return;

        // Activate window if it's not active
        if (!window.gameObject.activeSelf)
            window.gameObject.SetActive(true);

        window.SetActor(actor);
        Windows.Instance.Show("actor");
    }

    // ------------------------------
    // Helper
    // ------------------------------

    private Color GetSpeciesColor()
    {
        // Returns the colour of the first trait with a known colour id, skipping other traits;
        // with no match the result is white.
        if (actor?.species == null) return Color.white;
        foreach (var trait in actor.species.traits)
        {
            switch (trait.id)
            {
                case "color_red": return new Color(1f, 0.4f, 0.4f);
                case "color_blue": return new Color(0.4f, 0.6f, 1f);
                case "color_green": return new Color(0.4f, 1f, 0.4f);
                case "color_black": return new Color(0.2f, 0.2f, 0.2f);
                case "color_white": return Color.white;
                // Each channel ping-pongs between 0 and 1 at its own rate, e.g. at Time.time 1 the
                // colour is (0.8, 0.9, 0.6); it is sampled only when this method runs.
                case "color_iridescent":
                    return new Color(
                        Mathf.PingPong(Time.time * 0.8f, 1f),
                        Mathf.PingPong(Time.time * 1.1f, 1f),
                        Mathf.PingPong(Time.time * 1.4f, 1f)
                    );
            }
        }
        return Color.white;
    }

    private void OnDestroy()
    {
        // Removes the handlers added in Init so a destroyed view receives no further damage or
        // death callbacks.
        if (actor != null)
        {
            actor.OnDamaged -= HandleDamaged;
            actor.OnDeath -= HandleDeath;
        }
        if (_blobulator != null)
        {
            _blobulator.Destroy();
        }
    }
}
