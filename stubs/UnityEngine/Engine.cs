// Stand-in for Unity's engine API (headless; no renderer): the runtime behind it (object lifecycle, frame loop, scenes).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every live object and behaviour and drives them. AddComponent binds each behaviour's
    /// message methods as delegates, and activation runs Awake and OnEnable and queues Start. Each
    /// RunFrame then goes through Start, Update, coroutines, LateUpdate, particles, OnGUI, queued
    /// destruction, a pending scene load and quit, in that order. Compact drops the destroyed
    /// entries and ended coroutines at the end.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<ParticleSystem> particleSystems = new List<ParticleSystem>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<string> guiText = new List<string>(), lastGuiText = new List<string>();
        internal static string pendingScene, clickedButton;
        internal static bool quitCalled, quitRequested;
        internal static int frame;

        // Message methods, found once per type (private ones and base classes' included).
        enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit }
        static readonly string[] msgNames = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] MessagesOf(Type type)
        {
            if (msgCache.TryGetValue(type, out var found)) return found;
            found = new MethodInfo[msgNames.Length];
            for (int i = 0; i < msgNames.Length; i++)
                for (var t = type; t != null && t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
                {
                    var m = t.GetMethod(msgNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    // Only void methods count, so a Start declared as an IEnumerator is never
                    // called here, whereas Unity runs such a Start as a coroutine.
                    if (m != null && m.ReturnType == typeof(void)) found[i] = m;
                }
            return msgCache[type] = found;
        }

        static void Call(MonoBehaviour b, Msg msg)
        {
            var a = b.messages[(int)msg];
            if (a == null) return;
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine($"[Exception] {e.GetType().Name}: {e.Message}");
            Console.Error.WriteLine(e);
        }

        // ---- components and activity ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go is null || go.destroyed) { Debug.LogError($"AddComponent: the GameObject has been destroyed ({type.Name})."); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.type != null && go.GetComponent(rc.type) == null) AddComponent(go, rc.type);
            // Unity allows one of each built-in component per object (colliders aside).
            if (type.Assembly == typeof(Engine).Assembly && type != typeof(BoxCollider2D) && go.GetComponent(type) != null)
            {
                Debug.LogError($"Can't add component '{type.Name}' to {go.name} because such a component is already added to the game object!");
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (c is Camera cam) cameras.Add(cam);
            if (c is ParticleSystem ps) particleSystems.Add(ps);
            if (c is MonoBehaviour b)
            {
                var methods = MessagesOf(type);
                b.messages = new Action[methods.Length];
                for (int i = 0; i < methods.Length; i++)
                    if (methods[i] != null) b.messages[i] = (Action)Delegate.CreateDelegate(typeof(Action), b, methods[i]);
                behaviours.Add(b);
                if (go.activeInHierarchy) Wake(b);
            }
            return c;
        }

        // Awake (once), then OnEnable, when the behaviour's object is active in the hierarchy.
        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, Msg.Awake); }
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, Msg.OnEnable); }
            if (!b.started && !b.startQueued) { b.startQueued = true; pendingStart.Add(b); }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, Msg.OnDisable); }
            b.coroutineEpoch++;
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, Msg.OnDisable); }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            bool now = go.activeInHierarchy;
            if (was != now) Propagate(go, now);
        }

        // The object's subtree became active (or inactive) in the hierarchy: parent first, then children.
        internal static void Propagate(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (c is MonoBehaviour b && !b.destroyed) { if (active) Wake(b); else Sleep(b); }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.owner.activeSelfFlag) Propagate(child.owner, active);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyQueued) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); return; }
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        internal static void FlushDestroyQueue()
        {
            // OnDestroy may queue more; they go too.
            for (int i = 0; i < destroyQueue.Count; i++) DestroyNow(destroyQueue[i], true);
            destroyQueue.Clear();
        }

        internal static void DestroyNow(Object obj, bool callbacks)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (var g in tree)
                    foreach (var c in g.components) if (c is MonoBehaviour b) DestroyBehaviour(b, callbacks, disableOnly: true);
                foreach (var g in tree)
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c, callbacks);
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, callbacks);
                c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var t in go.transform.children) Collect(t.owner, into);
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b) DestroyBehaviour(b, callbacks, disableOnly: false);
            c.destroyed = true;
        }

        static void DestroyBehaviour(MonoBehaviour b, bool callbacks, bool disableOnly)
        {
            if (b.destroyed) return;
            b.coroutineEpoch++;
            if (callbacks && b.onEnableCalled) { b.onEnableCalled = false; Call(b, Msg.OnDisable); }
            if (disableOnly) return;
            if (callbacks && b.awoken) Call(b, Msg.OnDestroy);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            cameras.RemoveAll(c => c.destroyed);
            particleSystems.RemoveAll(p => p.destroyed);
            coroutines.RemoveAll(c => c.finished || c.epoch != c.behaviour.coroutineEpoch);
        }

        // ---- scenes ----

        internal static void DestroyAll(bool keepMarked, bool callbacks)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !(keepMarked && go.keepOnLoad))
                    DestroyNow(go, callbacks);
            Compact();
        }

        internal static void BuildScene(string name)
        {
            scenes[name]();
            FlushDestroyQueue();
            Compact();
        }

        internal static void Clear()
        {
            foreach (var go in objects) DestroyNow(go, false);
            objects.Clear(); behaviours.Clear(); pendingStart.Clear(); cameras.Clear(); particleSystems.Clear(); coroutines.Clear(); destroyQueue.Clear();
            guiText = new List<string>(); lastGuiText = new List<string>();
            pendingScene = clickedButton = null;
            quitCalled = quitRequested = false;
            frame = 0;
            Time.time = 0f; Time.deltaTime = 0f;
            Resources.cache.Clear();
            Input.Clear();
        }

        // ---- coroutines ----

        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { co.finished = true; return; }
            co.resumeFrame = frame + 1;
            // Only WaitForSeconds holds a coroutine past the next frame. Any other yielded value,
            // a nested coroutine included, resumes on the next frame, whereas Unity waits for a
            // yielded coroutine to finish.
            co.resumeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        // ---- the frame ----

        internal static void RunFrame(float dt)
        {
            frame++;
            Input.BeginFrame();
            Time.deltaTime = dt;
            Time.time += dt;

            // Start, once, before the first Update (behaviours that became active since the last frame).
            var starting = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (var b in starting)
            {
                if (b.destroyed || b.started) continue;
                if (!b.enabled || !b.gameObject.activeInHierarchy) { pendingStart.Add(b); continue; }
                b.started = true;
                Call(b, Msg.Start);
            }

            ForEachRunning(Msg.Update);

            foreach (var co in coroutines.ToArray())
            {
                if (co.epoch != co.behaviour.coroutineEpoch || co.behaviour.destroyed) co.finished = true;
                if (co.finished || frame < co.resumeFrame || Time.time < co.resumeTime) continue;
                Step(co);
            }

            ForEachRunning(Msg.LateUpdate);

            foreach (var ps in particleSystems)
                if (!ps.destroyed && ps.gameObject.activeInHierarchy) ps.Simulate(dt);

            guiText = new List<string>();
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout, repaint and input.
            ForEachRunning(Msg.OnGUI);
            lastGuiText = guiText;
            clickedButton = null;

            FlushDestroyQueue();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                if (scenes.ContainsKey(name))
                {
                    DestroyAll(true, true);
                    BuildScene(name);
                }
                else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            }
            if (quitCalled && !quitRequested)
            {
                // Quitting sends only OnApplicationQuit. Unity then also disables and destroys the
                // scene's objects, calling OnDisable and OnDestroy, which this code does not do.
                foreach (var b in behaviours.ToArray())
                    if (!b.destroyed && b.awoken) Call(b, Msg.OnApplicationQuit);
                quitRequested = true;
            }
            Compact();
        }

        static void ForEachRunning(Msg msg)
        {
            foreach (var b in behaviours.ToArray())
                if (b.messages[(int)msg] != null && b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, msg);
        }

        // ---- what the last frame showed ----

        internal static string Describe()
        {
            var sb = new System.Text.StringBuilder();
            var cam = Camera.main;
            if (cam is null) sb.AppendLine("Camera: none");
            else
            {
                sb.AppendLine(FormattableString.Invariant($"Camera: position {cam.transform.position}, orthographic size {cam.orthographicSize:F2}"));
                var counts = new SortedDictionary<string, int>(StringComparer.Ordinal);
                var tilemaps = new List<string>();
                foreach (var go in objects)
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    foreach (var c in go.components)
                        if (c is SpriteRenderer sr && !sr.destroyed && sr.enabled && sr.sprite is object && cam.Sees(sr.bounds))
                        {
                            string key = string.IsNullOrEmpty(sr.sprite.name) ? "(unnamed)" : sr.sprite.name;
                            counts[key] = counts.TryGetValue(key, out int n) ? n + 1 : 1;
                        }
                        else if (c is Tilemaps.TilemapRenderer tr && !tr.destroyed && tr.enabled && go.GetComponent<Tilemaps.Tilemap>() is Tilemaps.Tilemap map)
                        {
                            var tiles = new List<string>();
                            foreach (var kv in map.CountInView(cam)) tiles.Add($"{kv.Key} x{kv.Value}");
                            if (tiles.Count > 0) tilemaps.Add($"  {go.name}: {string.Join(", ", tiles)}");
                        }
                }
                sb.AppendLine("Sprites in view:" + (counts.Count == 0 ? " none" : ""));
                foreach (var kv in counts) sb.AppendLine($"  {kv.Key} x{kv.Value}");
                sb.AppendLine("Tilemaps in view:" + (tilemaps.Count == 0 ? " none" : ""));
                foreach (var s in tilemaps) sb.AppendLine(s);
            }
            var systems = new List<string>();
            foreach (var ps in particleSystems)
                if (!ps.destroyed && ps.gameObject.activeInHierarchy) systems.Add($"  {ps.gameObject.name}: {ps.particles.Count} particles");
            sb.AppendLine("Particle systems:" + (systems.Count == 0 ? " none" : ""));
            foreach (var s in systems) sb.AppendLine(s);
            sb.AppendLine("GUI:" + (lastGuiText.Count == 0 ? " none" : ""));
            foreach (var s in lastGuiText) sb.AppendLine("  " + s?.Replace("\n", "\n  "));
            return sb.ToString();
        }
    }
}
