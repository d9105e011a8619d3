// Stand-in for Unity's engine API (headless; no renderer): the host's side — scenes, frames, input, and what the screen shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        // The builder is run by SceneManager.LoadScene(name).
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        // Like pressing Play on that scene: every object goes (kept ones too), then its builder runs now.
        public static void OpenScene(string name)
        {
            if (!Engine.scenes.ContainsKey(name)) throw new ArgumentException($"No scene registered as '{name}'.");
            Engine.pendingScene = null;
            Engine.destroyQueue.Clear();
            Engine.DestroyAll(false, true);
            Engine.BuildScene(name);
        }

        // A fresh run: every object goes at once (no callbacks); input, pending loads, quit, time and GUI state are cleared.
        public static void Reset() => Engine.Clear();

        public static void RunFrame() => Engine.RunFrame(1f / 60f);

        // Stops early after a frame that quit the application.
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.RunFrame(1f / 60f);
        }

        public static bool QuitRequested => Engine.quitRequested;

        public static void PressKey(KeyCode key) => Input.Queue(() => Input.Press(key, true));
        public static void HoldKey(KeyCode key) => Input.Queue(() => Input.Press(key, false));
        public static void ReleaseKey(KeyCode key) => Input.Queue(() => Input.Release(key));
        public static void SetMouse(float x, float y) => Input.Queue(() => Input.SetMouse(x, y));
        public static void MouseDown(int button) => Input.Queue(() => Input.Mouse(button, true));
        public static void MouseUp(int button) => Input.Queue(() => Input.Mouse(button, false));
        public static void Scroll(float delta) => Input.Queue(() => Input.AddScroll(delta));
        public static void ClickButton(string label) => Input.Queue(() => Engine.clickedButton = label);

        public static IReadOnlyList<string> LastGuiText => Engine.lastGuiText;

        public static string DescribeScreen() => Engine.Describe();
    }
}
