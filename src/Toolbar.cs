using UnityEngine;

/// <summary>
/// Creates a CoolButton for each registered ButtonAsset and shows the active power and the date.
/// </summary>
public class Toolbar : MonoBehaviour
{
    private void Start()
    {
        foreach (ButtonAsset button in AssetManager.Instance.buttons)
        {
            GameObject go = new GameObject(button.id);
            go.transform.SetParent(transform);
            go.AddComponent<CoolButton>().asset = button;
        }
    }

    private void OnGUI()
    {
        GodpowerAsset power = GodpowersManager.Instance != null ? GodpowersManager.Instance._activeGodpower : null;
        GUILayout.Label("Power: " + (power != null ? power.name : "none"));
        if (Calenda.Instance != null)
            GUILayout.Label(Calenda.GetFormattedDate());
    }
}
