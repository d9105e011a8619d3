/*
 * Draws a fixed window of the actor given to SetActor, showing its details, activity, traits and
 * inventory; nothing is drawn until an actor is set.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows the details of the actor that was clicked.
/// </summary>
public class ActorWindow : MonoBehaviour
{
    private Actor actor;

    public void SetActor(Actor actor)
    {
        this.actor = actor;
    }

    private void OnGUI()
    {
        if (actor == null)
            return;

        // Window id 1002 keeps it apart from the exit (1003) and nations (1004) windows.
        GUI.Window(1002, new Rect(20f, 20f, 260f, 320f), (int id) => DrawWindow(), "Actor");
    }

    private void DrawWindow()
    {
        GUILayout.Label($"Name: {actor.actorName}");
        // An actor without a species shows an empty species.
        GUILayout.Label($"Species: {actor.species?.asset.displayName}");
        GUILayout.Label($"Gender: {actor.gender}");
        GUILayout.Label($"Age: {actor.Age:F1}");
        // The maximum is the asset's "health" stat, not a value kept on the actor.
        GUILayout.Label($"Health: {actor.currentHealth}/{actor.asset.stats.GetInt("health")}");
        GUILayout.Label($"Emotion: {actor.emotion.CurrentEmotion}");
        GUILayout.Label($"Activity: {AIActivity.Get(actor)}");
        GUILayout.Label($"Profession: {actor.profession?.name ?? "none"}");
        GUILayout.Label($"Traits: {string.Join(", ", actor.traits.Select(t => t.name))}");
        GUILayout.Label($"Inventory: {string.Join(", ", actor.inventory.Items.Select(i => $"{i.Key.displayName} x{i.Value}"))}");

        // Closing deactivates the object, which stops OnGUI; the actor stays set, so reactivating
        // shows it again.
        if (GUILayout.Button("Close"))
            gameObject.SetActive(false);
    }
}
