// Stand-in for Unity's engine API (headless; no renderer): the uGUI and EventSystem types the scripts name.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        // Null unless set, or until an EventSystem is enabled.
        public static EventSystem current { get; set; }

        // No UI is hit-tested headless.
        public bool IsPointerOverGameObject() => false;

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
