/*
 * Draws one Actor as a sprite and keeps it in step with the simulation. Init builds the renderer,
 * collider and tooltip and subscribes to the actor's damage and death events; UpdateView moves,
 * tints and flips the sprite and starts the sleep animation. Coroutines for flipping, sleeping,
 * damage recoil and death each write the transform's scale, rotation or position. They share one
 * scale rule: babySize or adultSize, with the sign of x giving the facing. Update handles hover,
 * tooltip and clicks, and blob actors get no renderer and are skipped throughout.
 */
using UnityEngine;
public class ActorView : MonoBehaviour
{
    public Actor actor;
    /// <summary>
    /// Null for blob actors, which is why the methods that touch it return early for blobs.
    /// </summary>
    private SpriteRenderer renderer;
    bool dying;
    private float bounceSpeed = 20f;   // speed of idle bounce
    private float bounceAmount = 0.08f; // amount of bounce relative to scale
    /// <summary>
    /// Starts false because sprites face left by default (see FlipAnimation).
    /// </summary>
    private bool facingRight = false;
    private Coroutine flipRoutine;
    private SpecialTooltipTarget tooltipData;
    private bool isHovering = false;
    private static readonly int ColorProp = Shader.PropertyToID("_Color");
    /// <summary>
    /// A per-renderer color override, so tinting one actor never changes the material
    /// ActorMaterials shares across an asset.
    /// </summary>
    private MaterialPropertyBlock mpb;
    /// <summary>
    /// Actor position at the last UpdateView; its difference from the current position gives the
    /// horizontal movement used for flipping.
    /// </summary>
    private Vector3 lastActorPos;


    private Coroutine sleepRoutine;        // tracks active sleep coroutine
    private Coroutine recoilRoutine;      // only one at a time
    /// <summary>
    /// Extra offset that UpdateView adds to the drawn position while a damage recoil plays.
    /// </summary>
    private Vector3 recoilOffset;

    private float recoilDistance = 0.12f;
    private float recoilDuration = 0.12f;

    /// <summary>
    /// Set while the actor is awake; the sleep coroutine leaves its breathing loop when it sees it.
    /// </summary>
    private bool sleepInterrupted = false;
    // Public initializer

    public virtual void Init(Actor actor)
    {
        this.actor = actor;
        // Blob actors keep only the actor reference: no renderer, collider, tooltip or event
        // handlers.
        if (actor.isBlob) return;
        // Create main sprite renderer
        renderer = gameObject.AddComponent<SpriteRenderer>();


        // An egg starts with the egg sprite; UpdateView shows the actor's own once it has hatched.
        renderer.sprite = actor.IsEgg ? Resources.Load<Sprite>("actors/egg") : actor.asset.sprite;   // main sprite
        renderer.material = ActorMaterials.GetMaterial(actor.asset);                // shared material

        Vector3 startPos = actor.position;

        transform.position = startPos; // explicitly sync start position
        lastActorPos = startPos;


   

        // Optional: add trigger collider
        BoxCollider2D col = gameObject.AddComponent<BoxCollider2D>();
        // The collider matches the first sprite's bounds (the egg's, for eggs) and is not resized
        // after hatching.
        col.size = renderer.sprite.bounds.size;

        mpb = new MaterialPropertyBlock();
        ResetHighlight();

        // Apply size from actor
        float scale = actor.IsEgg ? actor.size.babySize :
                         actor.IsBaby ? actor.size.babySize :
                         actor.size.adultSize;

        // A positive x is the default left-facing orientation.
        transform.localScale = new Vector3(scale, scale, 1f);

        // --- Tooltip setup ---
        tooltipData = gameObject.AddComponent<SpecialTooltipTarget>();
        tooltipData.title = actor.actorName;
        // fieldValues must stay in the same order as fieldNames, because UpdateView rewrites HP at
        // index 2.
        tooltipData.fieldNames = new System.Collections.Generic.List<string>
        {
            "Name",
            "Gender",
            "HP"
        };
        tooltipData.fieldValues = new System.Collections.Generic.List<string>
        {
            actor.actorName,
            actor.gender.ToString(),
            $"{actor.currentHealth}/{actor.asset.stats.GetInt("health")}"
        };

        // These handlers are removed again in OnDestroy.
        actor.OnDamaged += HandleDamaged;
        actor.OnDeath += HandleDeath;

    }
    /// <summary>
    /// Eggs only follow the actor's position; once the actor has hatched, the asset sprite replaces
    /// the egg sprite here. Nothing is drawn-updated while the death animation plays.
    /// </summary>
    public virtual void UpdateView()
    {
        if (actor.IsEgg)
        {
            transform.position = new Vector3(actor.position.x,actor.position.y,-398.9336f);
            return;
        }
        if (actor.isBlob) return;
        if (dying)
        {
            return;
        }
        renderer.sprite = actor.asset.sprite;

        Vector3 basePos = actor.position;

        // --- Idle bounce ---
        float bounceOffset = Mathf.Sin(Time.time * bounceSpeed) * bounceAmount;
        // The idle bounce is a sine of real time adding up to 0.08 to y at 20 rad/s, plus any
        // recoil offset.
        transform.position = new Vector3(basePos.x + recoilOffset.x, basePos.y + bounceOffset + recoilOffset.y, -398.9336f);

        Color c = GetSpeciesColor();

        // The hover highlight stays while the pointer is on the actor.
        renderer.GetPropertyBlock(mpb);
        // The tint is reapplied on every call, yellow while hovered and the species color
        // otherwise.
        mpb.SetColor(ColorProp, isHovering ? Color.yellow : c);
        renderer.SetPropertyBlock(mpb);
        // --- Flip sprite based on movement ---
        Vector3 delta = basePos - lastActorPos;
        HandleFlip(delta.x);

        // --- update scale ---
        float scale = actor.IsEgg ? actor.size.babySize :
               actor.IsBaby ? actor.size.babySize :
               actor.size.adultSize;

        // Only y is set from size; x keeps the sign and size left by the flip, sleep or recoil
        // coroutines.
        transform.localScale = new Vector3(transform.localScale.x, scale, 1f);
        lastActorPos = basePos;
        UpdateSleepAnimation();
        // --- Update tooltip dynamically ---
        if (tooltipData != null)
        {
            // Update HP dynamically
            tooltipData.fieldValues[2] = $"{actor.currentHealth}/{actor.asset.stats.GetInt("health")}";
        }
    }
    /// <summary>
    /// Starts the sleep coroutine once per sleep. While the actor is awake it only sets
    /// sleepInterrupted, which a running coroutine reads to begin its wake-up.
    /// </summary>
    public void UpdateSleepAnimation()
    {
        if (actor == null || renderer == null)
            return;

        if (actor.sleeping)
        {
            if (sleepRoutine == null) // only start if not running
            {
                sleepInterrupted = false;
                sleepRoutine = StartCoroutine(SleepAnimation());
            }
        }
        else
        {
            // mark to stop sleep animation nicely
            sleepInterrupted = true;
        }
    }

    /// <summary>
    /// Runs in three phases: 0.5 s to lie down (rotate 90° and squash), a breathing bob while
    /// asleep, then 0.5 s back upright at base scale. sleepRoutine is cleared at the end so the
    /// next sleep can start it again.
    /// </summary>
    private System.Collections.IEnumerator SleepAnimation()
    {
        // The base scale keeps the current facing sign.
        float baseScaleVal = actor.IsBaby ? actor.size.babySize : actor.size.adultSize;
        Vector3 baseScale = new Vector3(Mathf.Sign(transform.localScale.x) * baseScaleVal, baseScaleVal, 1f);

        Quaternion originalRot = Quaternion.identity;

        Quaternion sleepRot = Quaternion.Euler(0f, 0f, 90f);
        Vector3 sleepScale = new Vector3(baseScale.x * 1.05f, baseScale.y * 0.9f, 1f);

        // --- rotate to sleep ---
        float animDuration = 0.5f;
        float t = 0f;
        while (t < animDuration)
        {
            float lerp = t / animDuration;
            transform.rotation = Quaternion.Slerp(originalRot, sleepRot, lerp);
            transform.localScale = Vector3.Lerp(baseScale, sleepScale, lerp);
            // keep position locked
            transform.position = new Vector3(actor.position.x, actor.position.y, transform.position.z);

            t += Time.deltaTime;
            yield return null;
        }

        // Final sleep pose
        transform.rotation = sleepRot;
        transform.localScale = sleepScale;

        // --- gentle vertical breathing while sleeping ---
        while (actor.sleeping && !sleepInterrupted)
        {
            float bob = Mathf.Sin(Time.time * 2f) * 0.02f;
            transform.position = new Vector3(actor.position.x, actor.position.y + bob, transform.position.z);
            yield return null;
        }

        // --- Wake-up reverse scale ---
        t = 0f;
        Vector3 wakeStartScale = transform.localScale;
        Quaternion wakeStartRot = transform.rotation;
        Vector3 wakeStartPos = transform.position;
        while (t < animDuration)
        {
            float lerp = t / animDuration;
            transform.rotation = Quaternion.Slerp(wakeStartRot, originalRot, lerp);
            transform.localScale = Vector3.Lerp(wakeStartScale, baseScale, lerp);
            transform.position = Vector3.Lerp(wakeStartPos, new Vector3(actor.position.x, actor.position.y, transform.position.z), lerp);
            t += Time.deltaTime;
            yield return null;
        }

        // reset to idle values
        transform.rotation = originalRot;
        transform.localScale = baseScale;
        transform.position = new Vector3(actor.position.x, actor.position.y, transform.position.z);

        sleepRoutine = null;
    }
    /// <summary>
    /// dying is set first so UpdateView and HandleDamaged stop touching the transform during the
    /// animation.
    /// </summary>
    private void HandleDeath()
    {
        dying = true;

        StartCoroutine(DeathAnimation());
    }

    /// <summary>
    /// Lays the sprite on its side and fades its color to black over 2 seconds. It then removes the
    /// actor from ActorManager and destroys this view, whose OnDestroy unsubscribes.
    /// </summary>
    private System.Collections.IEnumerator DeathAnimation()
    {
        float time = 0f;
        float duration = 2f;



        transform.rotation = Quaternion.Euler(0f, 0f, 90f); ;

        Color startColor = renderer.color;
        Color endColor = Color.black;

        while (time < duration)
        {
            float t = time / duration;

            renderer.color = Color.Lerp(startColor, endColor, t);

            time += Time.deltaTime;
            yield return null;
        }

        renderer.color = endColor;

        ActorManager.Instance.RemoveActor(actor);

        Destroy(gameObject);




    }
    /// <summary>
    /// For example, moving +0.5 in x while facing left flips the sprite to the right, while a move
    /// under 0.001 keeps the current facing.
    /// </summary>
    void HandleFlip(float movementX)
    {
        // Ignore tiny movements to prevent jitter
        if (Mathf.Abs(movementX) < 0.001f) return;

        bool shouldFaceRight = movementX > 0f;

        // Toggle state when crossing zero
        if (facingRight != shouldFaceRight)
        {
            facingRight = shouldFaceRight;
            AnimateFlip(facingRight ? 1 : -1);
        }
    }
    /// <summary>
    /// A new flip stops the running one and starts from whatever scale it left.
    /// </summary>
    void AnimateFlip(int direction)
    {
        // Optional: stop previous flip coroutine
        if (flipRoutine != null) StopCoroutine(flipRoutine);

        flipRoutine = StartCoroutine(FlipAnimation(direction));
    }

    /// <summary>
    /// For example, adult size 1 and dir 1 give an endScale x of -1, because negative x faces right
    /// for left-facing sprites. The scale first squashes to (-1.1, 0.9) over 0.15 s, then settles
    /// at (-1, 1).
    /// </summary>
    private System.Collections.IEnumerator FlipAnimation(int dir)
    {
        float duration = 0.15f;
        float t = 0f;

        float baseScale = actor.IsBaby ? actor.size.babySize : actor.size.adultSize;
        Vector3 startScale = transform.localScale;
        int spriteFacing = -1; // sprites face left by default
        Vector3 endScale = new Vector3(baseScale * dir * spriteFacing, baseScale, 1f);
        Vector3 squash = new Vector3(endScale.x * 1.1f, endScale.y * 0.9f, 1f); // slight overshoot

        // Animate to squashed "overshoot" first
        while (t < duration)
        {
            transform.localScale = Vector3.Lerp(startScale, squash, t / duration);
            t += Time.deltaTime;
            yield return null;
        }

        // Then bounce back to the real scale
        t = 0f;
        while (t < duration)
        {
            transform.localScale = Vector3.Lerp(squash, endScale, t / duration);
            t += Time.deltaTime;
            yield return null;
        }

        transform.localScale = endScale; // ensure exact final
    }

    /// <summary>
    /// The recoil pushes the sprite away from the way it faces, and a new hit restarts it.
    /// </summary>
    private void HandleDamaged(int damage)
    {
        if (dying)
        {
            return;
        }

        Vector2 dir = facingRight ? Vector2.left : Vector2.right;

        // cancel a running recoil before starting a new one
        if (recoilRoutine != null) StopCoroutine(recoilRoutine);
        recoilRoutine = StartCoroutine(DamageRecoil(dir));
    }
    private System.Collections.IEnumerator DamageRecoil(Vector2 dir)
    {
        
        float t = 0f;
        // The offset is added to the drawn position in UpdateView, not to the transform, so the
        // sprite does not drift from the actor position.
        Vector3 start = Vector3.zero; // always from the same visual baseline
        Vector3 target = dir * recoilDistance;

        // Calculate desired scale (same logic as idle)
        float baseScale = actor.IsBaby ? actor.size.babySize : actor.size.adultSize;

        // X keeps the facing's sign but is taken from the size, so hits never widen the sprite.
        float facing = Mathf.Sign(transform.localScale.x);
        Vector3 squash = new Vector3(facing * baseScale * 1.1f,baseScale * 0.85f, 1f);

        // Move + Squash
        while (t < recoilDuration)
        {
            float a = t / recoilDuration;
            recoilOffset = Vector3.Lerp(start, target, a);

            // Lerping from the current scale on each frame eases toward the squash rather than
            // moving linearly.
            transform.localScale = Vector3.Lerp(transform.localScale, squash, a);

            t += Time.deltaTime;
            yield return null;
        }

        // Return to idle posture first
        t = 0f;
        while (t < recoilDuration)
        {
            float a = t / recoilDuration;
            recoilOffset = Vector3.Lerp(target, Vector3.zero, a);

            // Recover proper size, not 1f
            transform.localScale = Vector3.Lerp(squash, new Vector3(facing * baseScale,baseScale, 1f), a);

            t += Time.deltaTime;
            yield return null;
        }

        // Ends exactly at facing * size with no offset.
        transform.localScale = new Vector3(facing * baseScale, baseScale, 1f);
        recoilOffset = Vector3.zero;
    }
    void Update()
    {
        HandleHover();
    }
    void OnDestroy()
    {
        // A view destroyed while its actor lives (far mode, out of view) stops listening to it.
        actor.OnDamaged -= HandleDamaged;
        actor.OnDeath -= HandleDeath;
    }
    /// <summary>
    /// The mouse depth is the camera-to-sprite distance, so ScreenToWorldPoint lands on the
    /// sprite's plane before the bounds test. Highlight and tooltip change only when the hover
    /// state changes, and a left click on the actor opens its window.
    /// </summary>
    public virtual void HandleHover()
        {
            if (actor.isBlob)
                return;

            Vector3 mouse = Input.mousePosition;
            mouse.z = Mathf.Abs(Camera.main.transform.position.z - renderer.bounds.center.z);
            Vector3 world = Camera.main.ScreenToWorldPoint(mouse);

            bool hovered = renderer.bounds.Contains(world);

            if (hovered && !isHovering)
            {
                isHovering = true;
                Highlight();
                ShowTooltip();
            }
            else if (!hovered && isHovering)
            {
                isHovering = false;
                ResetHighlight();
                HideTooltip();
            }

            if (hovered && Input.GetMouseButtonDown(0))
            {
                OpenActorWindow();
            }
        }

    void ShowTooltip()
    {
        if (tooltipData != null)
        {
            // Pass the target GameObject to Tooltips
            string values = "";
            // Pairs names with values up to the shorter list, giving lines such as "HP: 7/10";
            // TrimEnd drops the last newline.
            for (int i = 0; i < Mathf.Min(tooltipData.fieldNames.Count, tooltipData.fieldValues.Count); i++)
            {
                values += tooltipData.fieldNames[i] + ": " + tooltipData.fieldValues[i] + "\n";
            }
            // remove last newline
            Tooltips.Instance.ShowTooltip(tooltipData.title, values.TrimEnd(), true, gameObject);
        }
    }

    void HideTooltip()
    {
        Tooltips.Instance.HideTooltip(gameObject);
    }

    /// <summary>
    /// Tints only this renderer through the property block, leaving the shared material unchanged.
    /// </summary>
    void Highlight()
    {
        renderer.GetPropertyBlock(mpb);
        mpb.SetColor(ColorProp, Color.yellow);
        renderer.SetPropertyBlock(mpb);
    }

    void ResetHighlight()
    {
        renderer.GetPropertyBlock(mpb);
        mpb.SetColor(ColorProp, Color.white);
        renderer.SetPropertyBlock(mpb);
    }
    /// <summary>
    /// FindObjectOfType with true also finds an inactive window, which is activated before it
    /// receives the actor.
    /// </summary>
    void OpenActorWindow()
    {
        var win = FindObjectOfType<ActorWindow>(true);
        if (win == null) return;

        if (!win.gameObject.activeSelf)
            win.gameObject.SetActive(true);

        win.SetActor(actor);

        Windows.Instance.Show("actor");
    }
    /// <summary>
    /// The first color trait in the species' trait order decides. color_iridescent cycles each
    /// channel between 0 and 1 at a different rate, so the tint keeps changing. With no species or
    /// no color trait the color is white.
    /// </summary>
    Color GetSpeciesColor()
    {
        if (actor?.species == null)
            return Color.white;

        foreach (var trait in actor.species.traits)
        {
            switch (trait.id)
            {
                case "color_red": return Color.red;
                case "color_blue": return Color.blue;
                case "color_green": return Color.green;
                case "color_black": return Color.black;
                case "color_white": return Color.white;
                case "color_iridescent":
                    return new Color(
                        Mathf.PingPong(Time.time * 0.8f, 1f),
                        Mathf.PingPong(Time.time * 1.1f, 1f),
                        Mathf.PingPong(Time.time * 1.4f, 1f)
                    );
                case "color_none":
                    return Color.white;
            }
        }

        return Color.white;
    }
}
