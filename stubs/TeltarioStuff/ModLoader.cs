// Stand-in for the TeltarioStuff mod loader, which no registry serves: it loads no mods and hands on to
// the "Menu" scene one frame after Start, as LaunchGuard does.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TeltarioStuff
{
    public class ModLoader : MonoBehaviour
    {
        void Start()
        {
            StartCoroutine(LoadMenu());
        }

        IEnumerator LoadMenu()
        {
            yield return null;
            Debug.Log("[ModLoader] No mods to load.");
            SceneManager.LoadScene("Menu");
        }
    }
}

namespace TeltarioStuff.Utilities
{
}
