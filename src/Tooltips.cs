using UnityEngine;

/// <summary>
/// Shows one tooltip at a time, belonging to the object that asked for it.
/// </summary>
public class Tooltips : MonoBehaviour
{
    public static Tooltips Instance;

    private string title;
    private string text;
    private bool followMouse;
    private GameObject owner;
    private Vector3 position;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowTooltip(string title, string text, bool followMouse, GameObject owner)
    {
        this.title = title;
        this.text = text;
        this.followMouse = followMouse;
        this.owner = owner;
        position = Input.mousePosition;
    }

    /// <summary>
    /// Hides the tooltip only when the given owner is the one shown, so one object leaving does
    /// not hide another's tooltip.
    /// </summary>
    public void HideTooltip(GameObject owner)
    {
        if (this.owner == owner)
            this.owner = null;
    }

    private void OnGUI()
    {
        // A destroyed owner compares equal to null, so its tooltip goes with it.
        if (owner == null)
            return;

        if (followMouse)
            position = Input.mousePosition;

        // The mouse position measures y from the bottom of the screen, GUI rectangles from the top.
        Rect rect = new Rect(position.x + 15f, Screen.height - position.y + 15f, 200f, 100f);
        GUI.Window(1001, rect, (int id) => GUILayout.Label(text), title);
    }
}
