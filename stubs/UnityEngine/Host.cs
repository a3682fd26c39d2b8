// Stand-in for the Unity player loop and scene manager: the host's side that a Unity build hides (no such API in Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        const float Eps = 1e-4f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static int frame;
        internal static bool building;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int scene_index = -1, pending_scene = -1;
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> mec_routines = new List<Routine>();
        static Vector3 next_mouse;
        static bool next_held;
        static KeyCode[] next_keys = Array.Empty<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public MonoBehaviour owner; public string method; public float due; public int frame; }
        class Routine { public MonoBehaviour owner; public IEnumerator it; public bool mec; public float resume; public int frame; }

        #region Host API
        public static string PlayerPrefsPath
        {
            get => PlayerPrefs.path;
            set { PlayerPrefs.path = value; PlayerPrefs.data.Clear(); if (value != null && System.IO.File.Exists(value)) PlayerPrefs.Load(); }
        }

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static void LoadFirstScene() => LoadScene(0);

        public static void SetInput(Vector3 mouse_position, bool mouse_held, params KeyCode[] keys_down)
        {
            next_mouse = mouse_position;
            next_held = mouse_held;
            next_keys = keys_down ?? Array.Empty<KeyCode>();
        }

        public static void Step(float delta_time)
        {
            frame++;
            Time.deltaTime = delta_time;
            Time.time += delta_time;
            Input.mouse = next_mouse;
            Input.down = next_held && !Input.held;
            Input.up = !next_held && Input.held;
            Input.held = next_held;
            Input.keys = next_keys;
            next_keys = Array.Empty<KeyCode>();

            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && Live(mb)) Call(mb, "Update");
            RunInvokes();
            RunRoutines(routines);
            RunRoutines(mec_routines);
            DG.Tweening.Tweens.Update(DG.Tweening.UpdateType.Normal, delta_time);
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && Live(mb)) Call(mb, "LateUpdate");
            DG.Tweening.Tweens.Update(DG.Tweening.UpdateType.Late, delta_time);
            for (int i = 0; i < destroys.Count; i++)
                if (Time.time + Eps >= destroys[i].due) { Object o = destroys[i].obj; destroys.RemoveAt(i--); DestroyNow(o); }
            if (pending_scene >= 0) { int index = pending_scene; pending_scene = -1; LoadScene(index); }
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        public static void Quit()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); scenes.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); mec_routines.Clear();
            DG.Tweening.Tweens.running.Clear();
            scene_index = pending_scene = -1;
            building = false;
            frame = 0;
            Time.time = Time.deltaTime = 0f;
            next_mouse = Input.mouse = Vector3.zero;
            next_held = Input.held = Input.down = Input.up = false;
            next_keys = Input.keys = Array.Empty<KeyCode>();
            PlayerPrefs.data.Clear();
            PlayerPrefs.path = null;
            // Reset reseeds Random with a fixed value, so runs repeat the same numbers; Unity
            // seeds its generator differently at each start.
            Random.Seed(0);
            // The screen is fixed at 1080 by 1920 portrait, with the safe area covering all of it;
            // Unity reports the device's real size and safe area.
            Screen.width = 1080; Screen.height = 1920; Screen.safeArea = new Rect(0, 0, 1080, 1920);
        }
        #endregion

        #region Scenes
        internal static Scene ActiveScene() =>
            new Scene { buildIndex = scene_index, name = scene_index >= 0 ? scenes[scene_index].name : "" };

        internal static void RequestScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            // An unknown scene name throws here at the call, while Unity's SceneManager.LoadScene
            // logs an error and loads nothing.
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
            pending_scene = index;
        }

        static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent_t == null && !go.kept) DestroyNow(go);
            scene_index = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
        }
        #endregion

        #region Lifecycle
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled_state && mb.game_object.activeInHierarchy;

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            (Type, string) key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo mi))
            {
                Type[] types = args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) };
                for (Type t = key.Item1; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                methods[key] = mi;
            }
            // DoNotWrapExceptions lets an exception from a game method escape Call and end the
            // current Step, so later behaviours miss that frame's messages; Unity logs the
            // exception and goes on with the next behaviour.
            mi?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Awake (once, not while a scene is built) then OnEnable, for a behaviour now active in the hierarchy.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                if (building) return;
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.on_enabled && Live(mb)) { mb.on_enabled = true; Call(mb, "OnEnable"); }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.on_enabled) { mb.on_enabled = false; Call(mb, "OnDisable"); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active_self && go.activeInHierarchy) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { Disable(mb); routines.RemoveAll(r => r.owner == mb); }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active_self) Deactivate(t.gameObject);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!(obj is null)) destroys.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    Notify(go);
                    Kill(go);
                    go.transform.parent_t?.children.Remove(go.transform);
                    break;
                case Transform _:
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) Notify(mb);
                    c.destroyed = true;
                    c.game_object?.components.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void Notify(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            Disable(mb);
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        static void Notify(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Notify(mb);
            foreach (Transform t in go.transform.children.ToArray()) Notify(t.gameObject);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children) Kill(t.gameObject);
        }
        #endregion

        #region Invoke and coroutines
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay) =>
            invokes.Add(new Timer { owner = mb, method = method, due = Time.time + delay, frame = frame });

        static void RunInvokes()
        {
            var due = new List<Timer>();
            foreach (Timer t in invokes) if (t.frame < frame && Time.time + Eps >= t.due) due.Add(t);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Timer t in due)
            {
                invokes.Remove(t);
                if (!t.owner.destroyed) Call(t.owner, t.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator it)
        {
            var r = new Routine { owner = mb, it = it };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        internal static void RunMec(IEnumerator<float> it)
        {
            var r = new Routine { it = it, mec = true };
            if (Advance(r)) mec_routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            r.frame = frame;
            if (!r.it.MoveNext()) return false;
            object current = r.it.Current;
            // Only WaitForSeconds delays a coroutine here: any other yielded value, such as null,
            // WaitForEndOfFrame or a nested Coroutine, resumes it on the next Step, whereas Unity
            // waits for the end of the frame or for the nested coroutine to finish.
            r.resume = r.mec ? (float)current : current is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
            return true;
        }

        static void RunRoutines(List<Routine> list)
        {
            foreach (Routine r in list.ToArray())
            {
                if (r.owner != null && (r.owner.destroyed || !r.owner.game_object.activeInHierarchy)) { list.Remove(r); continue; }
                if (r.frame >= frame || Time.time + Eps < r.resume || !list.Contains(r)) continue;
                if (!Advance(r)) list.Remove(r);
            }
        }
        #endregion
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => EngineHost.ActiveScene();
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}
