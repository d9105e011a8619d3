// Stand-in for Unity's engine API (headless; no renderer): Input (fed by EngineHost), Time, Screen, Application, Debug, SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly List<Action> queued = new List<Action>();
        static Vector3 mouse;
        static float scroll;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2];
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && mouseHeld[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && mouseDown[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && mouseUp[button];
        // Pixels, origin at the bottom left of the screen.
        public static Vector3 mousePosition => mouse;
        public static Vector2 mouseScrollDelta => new Vector2(0f, scroll);

        public static float GetAxisRaw(string axisName)
        {
            float Axis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2) =>
                (held.Contains(pos1) || held.Contains(pos2) ? 1f : 0f) - (held.Contains(neg1) || held.Contains(neg2) ? 1f : 0f);
            if (axisName == "Horizontal") return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
            if (axisName == "Vertical") return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            // An axis name other than Horizontal or Vertical logs an error and reads as 0 in this
            // stub, unlike Unity, which throws an ArgumentException.
            Debug.LogError($"Input Axis {axisName} is not setup.");
            return 0f;
        }

        // ---- fed by EngineHost; queued input takes effect at the start of the next frame ----
        internal static void Queue(Action a) => queued.Add(a);
        internal static void Press(KeyCode k, bool releaseAfter)
        {
            if (held.Add(k)) down.Add(k);
            if (releaseAfter) releaseNext.Add(k); else releaseNext.Remove(k);
        }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void Mouse(int button, bool pressed)
        {
            if (button < 0 || button > 2 || mouseHeld[button] == pressed) return;
            mouseHeld[button] = pressed;
            (pressed ? mouseDown : mouseUp)[button] = true;
        }
        internal static void SetMouse(float x, float y) => mouse = new Vector3(x, y, 0f);
        internal static void AddScroll(float d) => scroll += d;

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear(); scroll = 0f;
            Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
            foreach (var k in releaseNext) Release(k);
            releaseNext.Clear();
            var actions = queued.ToArray();
            queued.Clear();
            foreach (var a in actions) a();
        }

        internal static void Clear()
        {
            held.Clear(); releaseNext.Clear(); queued.Clear();
            Array.Clear(mouseHeld, 0, 3);
            mouse = Vector3.zero;
            BeginFrame();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub whatever the window, unlike Unity, which reports the
        /// current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        // The host ends its loop after the current frame (OnApplicationQuit runs first).
        public static void Quit() => Engine.quitCalled = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("[Error] " + (message?.ToString() ?? "Null"));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
