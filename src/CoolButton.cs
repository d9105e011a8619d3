using UnityEngine;

/// <summary>
/// Draws the button of one ButtonAsset, labelled with its name.
/// </summary>
public class CoolButton : MonoBehaviour
{
    public enum ButtonType { Godpower, Function }

    public ButtonAsset asset;

    private void OnGUI()
    {
        if (!GUILayout.Button(asset.name))
            return;

        if (asset.type == ButtonType.Godpower)
            GodpowersManager.Instance.ActivateGodpower(asset.godpowerId);
        else
            asset.onClick?.Invoke();
    }
}
