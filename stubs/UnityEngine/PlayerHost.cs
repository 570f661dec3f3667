// Not Unity API: the stand-in's host, doing the Unity player's part (asset loading, the fixed-step frame loop,
// the MonoBehaviour messages, object lookup by path, the log). Contract: /tmp/contract.md "Engine stand-in host API".
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerHost
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string s_AssetRoot, s_DataPath;

        public static event Action Resetting;
        public static List<string> LogLines { get; } = new List<string>();
        public static bool QuitRequested { get; set; }
        public static bool Echo { get; set; } = true;

        public static string AssetRoot
        {
            get => s_AssetRoot ??= Environment.GetEnvironmentVariable("UNITY_ASSET_ROOT") ?? FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
            set => s_AssetRoot = value;
        }

        private static string FindRoot(string dir)
        {
            for (; dir != null; dir = Path.GetDirectoryName(dir))
                if (Directory.Exists(Path.Combine(dir, "Assets", "GameMain"))) return dir;
            return null;
        }

        public static string PersistentDataPath
        {
            get => s_DataPath ??= Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
            set => s_DataPath = value;
        }

        public static void Log(string line)
        {
            LogLines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        internal static void LogException(Exception e, string where)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Log($"Exception in {where}: {e}");
        }

        public static Object LoadAsset(string assetPath)
        {
            string file = Path.Combine(AssetRoot ?? ".", assetPath);
            if (!File.Exists(file)) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return PrefabLoader.LoadPrefab(File.ReadAllText(file), name);
                case ".txt": case ".json": case ".xml": case ".bytes": case ".csv": return new TextAsset(File.ReadAllBytes(file)) { name = name };
                case ".png": case ".jpg": case ".tga": return PrefabLoader.Blank(name);
                default: return new AudioClip { name = name };
            }
        }

        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
            {
                foreach (var c in go.m_Components)
                {
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Colliders.Clear(); s_Bodies.Clear();
            Object.s_PendingDestroy.Clear();
            Physics.Reset();
            Time.s_Time = 0; Time.frameCount = 0;
            // Each reset reseeds Random to 0, so a booted session draws the same sequence every
            // time.
            Random.InitState(0);
            QuitRequested = false;
            Resetting?.Invoke();
            LogLines.Clear();
        }

        public static GameObject Boot(string prefabAssetPath = "Assets/GameMain/GameFramework.prefab", Action<GameObject> beforeAwake = null)
        {
            Reset();
            var prefab = LoadAsset(prefabAssetPath) as GameObject ?? throw new FileNotFoundException("No launcher prefab at " + Path.Combine(AssetRoot ?? ".", prefabAssetPath));
            return PrefabLoader.Build(prefab.m_PrefabNode.Value, null, beforeAwake);
        }

        // One frame: Start for new behaviours, Update, LateUpdate, coroutines, bodies, trigger checks, then pending destroys.
        public static void Step()
        {
            Time.frameCount++;
            // Time moves a fixed 1/30 s each frame instead of Unity's measured frame time, so
            // frame 3 reads as exactly 0.1 s however long the frame really took.
            Time.s_Time = Time.frameCount * (double)FrameTime;
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            var behaviours = s_Behaviours.ToArray();
            foreach (var b in behaviours)
                if (b.m_Awoken && !b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Send(b, "Start", null); }
            // FixedUpdate is never sent. Bodies move and triggers fire after Update and
            // LateUpdate, whereas Unity runs FixedUpdate, physics and OnTriggerEnter before
            // Update.
            foreach (var b in behaviours) if (b.m_Started && b.isActiveAndEnabled) Send(b, "Update", null);
            foreach (var b in behaviours) if (b.m_Started && b.isActiveAndEnabled) Send(b, "LateUpdate", null);
            // Coroutines resume after LateUpdate here, while Unity resumes yield-null coroutines
            // between Update and LateUpdate.
            foreach (var b in behaviours) if (b.m_Coroutines.Count > 0 && !b.m_Destroyed) b.StepCoroutines();
            foreach (var r in s_Bodies.ToArray()) if (!r.m_Destroyed) r.Integrate(FrameTime);
            try { Physics.CheckTriggers(); } catch (Exception e) { LogException(e, "Physics"); }
            var due = Object.s_PendingDestroy.FindAll(p => p.Value <= Time.s_Time + 1e-6);
            Object.s_PendingDestroy.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
            foreach (var p in due) Object.DestroyImmediate(p.Key);
        }

        public static void Wait(float seconds)
        {
            double end = Time.s_Time + seconds - 1e-6;
            while (Time.s_Time < end && !QuitRequested) Step();
        }

        // First segment: any active GameObject of that name, breadth-first from the scene roots; the rest: Transform.Find.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            var queue = new Queue<Transform>();
            foreach (var go in s_Objects) if (go.transform.parent == null && go.activeSelf) queue.Enqueue(go.transform);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.name == parts[0])
                {
                    if (parts.Length == 1) return t.gameObject;
                    Transform found = t.Find(parts[1]);
                    if (found != null) return found.gameObject;
                }
                foreach (Transform c in t.m_Children) if (c.gameObject.activeSelf) queue.Enqueue(c);
            }
            return null;
        }

        // SendMessage from outside (the player's `call`): the argument is converted to the method's parameter type.
        public static bool Call(string path, string method, string arg = null)
        {
            GameObject go = Find(path);
            if (go == null) { Log($"call: no active object '{path}'"); return false; }
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), method, arg != null) ?? FindMethod(c.GetType(), method, false);
                if (m == null) continue;
                any = true;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) };
                try { m.Invoke(c, args); }
                catch (Exception e) { LogException(e, $"{c.GetType().Name}.{method}"); }
            }
            if (!any) Log($"call: no method {method} on '{path}'");
            return any;
        }

        private static object ConvertArg(string arg, Type type)
        {
            if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string) || type == typeof(object)) return arg;
            if (type.IsEnum) return Enum.Parse(type, arg);
            return Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static MethodInfo FindMethod(Type type, string name, bool oneArg)
        {
            var key = (type, name, oneArg ? 1 : 0);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (oneArg ? 1 : 0) && !m.IsGenericMethod) { found = m; break; }
            return s_Methods[key] = found;
        }

        // Calls a MonoBehaviour message if the script defines it; an exception is logged and the frame goes on.
        internal static bool Send(MonoBehaviour b, string message, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), message, arg != null) ?? (arg != null ? FindMethod(b.GetType(), message, false) : null);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { LogException(e, $"{b.GetType().Name}.{message}"); }
            return true;
        }

        internal static bool SendAll(GameObject go, string message, object arg)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) any |= Send(mb, message, arg);
            return any;
        }

        internal static void Collect(GameObject go, List<GameObject> into, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            into.Add(go);
            foreach (Transform c in go.transform.m_Children) Collect(c.gameObject, into, includeInactive);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b == null) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake", null);
                if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.m_Enabled) Send(b, "OnEnable", null);
        }

        internal static void WakeTree(GameObject root)
        {
            var objects = new List<GameObject>();
            Collect(root, objects, false);
            foreach (var go in objects)
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && go.activeInHierarchy && !mb.m_Destroyed) Wake(mb);
        }

        internal static void Disable(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    mb.StopAllCoroutines();
                    if (mb.m_Enabled) Send(mb, "OnDisable", null);
                }
        }

        internal static void Retire(MonoBehaviour mb, bool active)
        {
            mb.StopAllCoroutines();
            if (!mb.m_Awoken) return;
            if (active && mb.m_Enabled) Send(mb, "OnDisable", null);
            Send(mb, "OnDestroy", null);
        }
    }
}
