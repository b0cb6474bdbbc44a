// Stand-in for the Unity engine's player loop: scenes built in code by the start, prefabs, the
// lifecycle (Awake, OnEnable, Start, Update, OnGUI, OnDestroy), coroutines, Invoke, SendMessage,
// Instantiate as a deep copy, Destroy at the end of the frame, and simulated frames and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitFor;
            public int frame;
            public float until;
            public Coroutine handle = new Coroutine();
        }

        enum Mode { Play, Scene, Asset }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static Mode mode = Mode.Play;
        static int pendingScene = -1;
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static int activeScene = -1;

        public static bool QuitRequested;
        public static readonly List<string> Log = new List<string>();
        public static string DataFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
        public static event Action Tick;

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed).ToList(); }
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void AddPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        internal static GameObject Prefab(string path)
        {
            GameObject prefab;
            Func<GameObject> build;
            if (!prefabs.TryGetValue(path, out prefab) && prefabBuilders.TryGetValue(path, out build))
            {
                Mode before = mode;
                mode = Mode.Asset;
                prefab = prefabs[path] = build();
                mode = before;
            }
            return prefab;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysDown.Clear();
            keysNext.Clear();
            Log.Clear();
            mode = Mode.Play;
            pendingScene = -1;
            activeScene = -1;
            QuitRequested = false;
            Time.Reset();
            Application.targetFrameRate = -1;
            Screen.width = 1920;
            Screen.height = 1080;
            Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
            AudioListener.pause = false;
            AudioListener.volume = 1f;
            QualitySettings.SetQualityLevel(5);
            SystemInfo.systemMemorySize = SystemInfo.MachineMemory();
            PlayerPrefs.Unload();
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.persistent && (go.hideFlags & HideFlags.DontSave) == 0)
                {
                    DestroyNow(go);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            activeScene = index;
            int first = objects.Count;
            mode = Mode.Scene;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                mode = Mode.Play;
            }
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (go.activeInHierarchy)
                {
                    go.components.OfType<Behaviour>().ToList().ForEach(Wake);
                }
            }
        }

        internal static void RequestScene(string name)
        {
            pendingScene = scenes.FindIndex(s => s.Key == name);
        }

        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : string.Empty;
        }

        public static void Frame()
        {
            // Each frame advances time by a fixed step, 1/targetFrameRate seconds or 1/30 s when
            // no rate is set, so a rate of 60 gives about 0.0167 s; Unity measures the real time
            // that has elapsed instead.
            Time.Advance(1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    IEnumerator routine = Run(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
            // Only Update runs here, whereas Unity also calls FixedUpdate and LateUpdate, which
            // this loop never calls.
            foreach (MonoBehaviour b in live)
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Run(b, "Update");
                }
            }
            foreach (Invocation invocation in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invocation);
                if (!invocation.owner.destroyed)
                {
                    Call(invocation.owner, invocation.method, null);
                }
            }
            Resume(r => !(r.waitFor is WaitForEndOfFrame));
            if (Tick != null)
            {
                Tick();
            }
            // OnGUI runs once per frame here, whereas Unity can call it several times per frame,
            // once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in live)
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Run(b, "OnGUI");
                }
            }
            Resume(r => r.waitFor is WaitForEndOfFrame);
            foreach (Object o in pendingDestroy.ToList())
            {
                DestroyNow(o);
            }
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
            PlayerPrefs.Flush();
        }

        public static void Wait(float seconds)
        {
            float end = Time.unscaledTime + seconds - 0.0001f;
            while (Time.unscaledTime < end && !QuitRequested)
            {
                Frame();
            }
        }

        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        public static void Focus(bool focus)
        {
            Behaviours().ForEach(b => Run(b, "OnApplicationFocus", focus));
        }

        public static void Quit()
        {
            Behaviours().ForEach(b => Run(b, "OnApplicationQuit"));
            PlayerPrefs.Save();
        }

        public static GameObject Find(string name, int n = 0)
        {
            return objects.Where(o => !o.destroyed && o.name == name && o.activeInHierarchy).Skip(n).FirstOrDefault();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken && !b.destroyed).ToList();
        }

        internal static void Register(GameObject go)
        {
            go.isAsset = mode == Mode.Asset;
            if (!go.isAsset)
            {
                go.scene = activeScene;
                objects.Add(go);
            }
        }

        internal static void Added(Component c)
        {
            c.isAsset = c.go.isAsset;
            if (mode == Mode.Play && !c.isAsset && c.go.activeInHierarchy)
            {
                Wake(c as Behaviour);
            }
        }

        static void Wake(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.awoken || mb.isAsset)
            {
                return;
            }
            mb.awoken = true;
            Run(mb, "Awake");
            if (mb.enabled && !mb.destroyed)
            {
                Run(mb, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (mode != Mode.Play || go.isAsset)
            {
                return;
            }
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (active && b.go.activeInHierarchy)
                {
                    if (!b.awoken)
                    {
                        Wake(b);
                    }
                    else if (b.enabled)
                    {
                        Run(b, "OnEnable");
                    }
                }
                else if (!active && b.awoken && b.enabled)
                {
                    coroutines.RemoveAll(r => ReferenceEquals(r.owner, b));
                    Run(b, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.awoken && b.go.activeInHierarchy)
            {
                Run(mb, b.enabled ? "OnEnable" : "OnDisable");
            }
        }

        static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            if (o.destroyed)
            {
                return;
            }
            if (go == null && !(o is Component))
            {
                o.destroyed = true;
                return;
            }
            if (go == null)
            {
                DestroyComponent((Component)o);
                ((Component)o).go.components.Remove((Component)o);
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            go.components.ForEach(DestroyComponent);
            go.destroyed = true;
            if (!ReferenceEquals(go.transform.parentTransform, null))
            {
                go.transform.parentTransform.children.Remove(go.transform);
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken && !b.destroyed)
            {
                Run(b, "OnDestroy");
            }
            c.destroyed = true;
            coroutines.RemoveAll(r => ReferenceEquals(r.owner, c));
            invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            coroutines.Add(r);
            Step(r);
            return r.handle;
        }

        static void Resume(Func<Routine, bool> which)
        {
            foreach (Routine r in coroutines.ToList())
            {
                if (coroutines.Contains(r) && which(r) && Ready(r))
                {
                    Step(r);
                }
            }
        }

        static bool Ready(Routine r)
        {
            if (r.owner.destroyed)
            {
                return false;
            }
            if (r.waitFor is WaitForSeconds)
            {
                return Time.time >= r.until - 0.0001f;
            }
            if (r.waitFor is WWW)
            {
                return ((WWW)r.waitFor).isDone;
            }
            if (r.waitFor is Coroutine)
            {
                return ((Coroutine)r.waitFor).done;
            }
            return r.waitFor is WaitForEndOfFrame || r.frame < Time.frameCount;
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                if (!top.MoveNext())
                {
                    r.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    r.stack.Push((IEnumerator)current);
                    continue;
                }
                r.waitFor = current;
                r.frame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    r.until = Time.time + wait.seconds;
                }
                return;
            }
            r.handle.done = true;
            coroutines.Remove(r);
        }

        static MethodInfo Method(Type type, string name, bool withArgument = false)
        {
            (Type, string, bool) key = (type, name, withArgument);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                List<MethodInfo> candidates = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    candidates.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                }
                found = methods[key] = candidates.OrderBy(m => Math.Abs(m.GetParameters().Count(p => !p.HasDefaultValue) - (withArgument ? 1 : 0))).FirstOrDefault();
            }
            return found;
        }

        static object Run(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            return m == null ? null : Invoke(b, m, arg);
        }

        internal static bool Call(Object target, string name, object arg)
        {
            MethodInfo m = Method(target.GetType(), name, arg != null);
            if (m == null)
            {
                return false;
            }
            Invoke(target, m, arg);
            return true;
        }

        static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : ps.Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static object Convert(object arg, Type type)
        {
            if (type.IsInstanceOfType(arg))
            {
                return arg;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, arg.ToString());
            }
            return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(object) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void ApplySerializationDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                if (f.FieldType == typeof(string))
                {
                    f.SetValue(c, string.Empty);
                }
                else if (f.FieldType.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Mode before = mode;
            mode = Mode.Asset;
            GameObject copy = CloneTree(source, map);
            mode = before;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go.isAsset = false;
                go.scene = activeScene;
                go.components.ForEach(c => c.isAsset = false);
                objects.Add(go);
            }
            copy.transform.SetParent(parent, false);
            if (mode == Mode.Play && copy.activeInHierarchy)
            {
                copy.GetComponentsInChildren<Behaviour>().ToList().ForEach(Wake);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && value.GetType().Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
