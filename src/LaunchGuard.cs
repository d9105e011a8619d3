using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaunchGuard : MonoBehaviour
{
    bool initialized = false;

    void Start()
    {
        StartCoroutine(DelayedLoad());
    }

    /// <summary>
    /// Loads the Menu scene one frame after Start.
    /// </summary>
    IEnumerator DelayedLoad()
    {
        yield return null; // wait 1 frame to ensure asset loading finishes

        SceneManager.LoadScene("Menu");
    }
}
