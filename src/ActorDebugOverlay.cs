/*
 * Draws two floating windows above each living actor on screen on every GUI pass. One shows its
 * current activity, AI intent, health and speed; the other shows its need values. OnGUI walks the
 * actor list from ActorManager, projects each actor's world position through the camera and places
 * both windows relative to that point. The draw callbacks read the actor's blackboard, stats and
 * needs directly. The static debugMode flag switches the overlay off for every instance at once.
 */
using UnityEngine;

public class ActorDebugOverlay : MonoBehaviour
{
    public  static bool debugMode = true;
    public Vector2     windowSize  = new Vector2(140, 70);
    public float       needsWindowOffsetX = 150f;
    public Camera      mainCamera;

    /// <summary>
    /// Falls back to Camera.main only when no camera was assigned in the inspector, because OnGUI
    /// projects through mainCamera for every actor.
    /// </summary>
    void Awake()
    {
        if (mainCamera == null)
            mainCamera = Camera.main;
    }

    void OnGUI()
    {
        if (!debugMode || ActorManager.Instance == null)
            return;

        foreach (Actor actor in ActorManager.Instance.GetAllActors())
        {
            if (actor == null || actor.IsDead)
                continue;

            Vector3 screenPos = mainCamera.WorldToScreenPoint(actor.position);
            // A negative z means the actor is behind the camera, and projecting it would mirror it
            // onto the screen.
            if (screenPos.z < 0)
                continue;

            // WorldToScreenPoint measures y from the bottom while GUI rects measure from the top,
            // so y is flipped; with Screen.height 1080, a screen y of 200 becomes 880.
            screenPos.y = Screen.height - screenPos.y;

            // Centers the window horizontally on the actor and puts its bottom edge at the actor's
            // point so it sits above it; with windowSize 140x70, an actor at (500, 880) gets a
            // rect starting at x 430, y 810.
            Rect mainWin = new Rect(
                screenPos.x - windowSize.x * 0.5f,
                screenPos.y - windowSize.y,
                windowSize.x,
                windowSize.y
            );

            GUI.Window(actor.GetHashCode(), mainWin, (int id) => DrawMainWindow(actor), actor.asset.displayName);

            Rect needsWin = new Rect(
                screenPos.x - windowSize.x * 0.5f + needsWindowOffsetX,
                screenPos.y - windowSize.y,
                windowSize.x,
                windowSize.y
            );

            // The needs window needs an id different from the main window's, so 9999 is added to
            // the same hash.
            GUI.Window(actor.GetHashCode() + 9999, needsWin, (int id) => DrawNeedsWindow(actor), "NEEDS");
        }
    }

    private void DrawMainWindow(Actor actor)
    {
        GUIStyle style = new GUIStyle(GUI.skin.label) { fontSize = 11, wordWrap = true };
        GUILayout.Label($"ACT: {AIActivity.Get(actor)}", style);

        // Intent details show only when the blackboard holds an intent whose type is not None;
        // otherwise the actor is shown as idle.
        if (actor.blackboard.TryGet("intent", out AIIntent intent) && intent.type != AIIntentType.None)
        {
            GUILayout.Label($"AI: {intent.type}", style);
            // A zero target is treated as no target and the arrow line is skipped.
            if (intent.target != Vector3.zero)
                GUILayout.Label($"→ {intent.target}", style);
            GUILayout.Label($"P: {intent.priority:F1}", style);
        }
        else
        {
            GUILayout.Label("AI: <idle>", style);
        }

        GUILayout.Label($"HP: {actor.currentHealth}/{actor.asset.stats.GetInt("health")}", style);
        GUILayout.Label($"SPD: {actor.currentSpeed:F1}", style);
    }

    private void DrawNeedsWindow(Actor actor)
    {
        GUIStyle style = new GUIStyle(GUI.skin.label) { fontSize = 11, wordWrap = true };
        GUILayout.Label($"Fatigue: {actor.needs.fatigue:F1}", style);
        GUILayout.Label($"Hunger: {actor.needs.hunger:F1}", style);
        GUILayout.Label($"Stress: {actor.needs.stress:F1}", style);
        GUILayout.Label($"Boredom: {actor.needs.boredom:F1}", style);
        GUILayout.Label($"Lust: {actor.needs.lust:F1}", style);
    }
}
