// Stand-in for Unity's engine API (headless; no renderer): the uGUI and EventSystem types the scripts name.
namespace UnityEngine.EventSystems
{
    // No EventSystem is made headless, so there is never a current one.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => null;

        // No UI is hit-tested headless.
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Texture2D texture { get; set; }
    }
}
