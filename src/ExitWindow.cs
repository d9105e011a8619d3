/*
 * Draws a centred 200 by 100 window where Quit ends the application and Cancel hides the window by
 * deactivating its object.
 */
using UnityEngine;

public class ExitWindow : MonoBehaviour
{
    private void OnGUI()
    {
        Rect rect = new Rect(Screen.width * 0.5f - 100f, Screen.height * 0.5f - 50f, 200f, 100f);
        GUI.Window(1003, rect, (int id) => DrawWindow(), "Exit");
    }

    private void DrawWindow()
    {
        if (GUILayout.Button("Quit"))
            Application.Quit();
        if (GUILayout.Button("Cancel"))
            gameObject.SetActive(false);
    }
}
