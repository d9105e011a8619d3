// Stand-in for Unity's engine API (headless; no renderer): IMGUI that records the text it is asked to draw.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; } = new GUISkin();

        // Records the title, then runs the window's contents at once.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Engine.guiText.Add(text);
            func?.Invoke(id);
            return clientRect;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text) => Engine.guiText.Add(text);
        public static void Label(string text, GUIStyle style) => Engine.guiText.Add(text);

        // True on the frame the host clicked this label (the first button drawn with it).
        public static bool Button(string text)
        {
            Engine.guiText.Add(text);
            if (Engine.clickedButton == null || Engine.clickedButton != text) return false;
            Engine.clickedButton = null;
            return true;
        }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; wordWrap = other.wordWrap; }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
    }
}
