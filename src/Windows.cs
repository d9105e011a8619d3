using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the interface windows; one is shown at a time, chosen by its object's name.
/// </summary>
public class Windows : MonoBehaviour
{
    public static Windows Instance;

    public List<GameObject> windows = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }

    public void Show(string id)
    {
        foreach (GameObject window in windows)
            window.SetActive(window.name == id);
    }
}
