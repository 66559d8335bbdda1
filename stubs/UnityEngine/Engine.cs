// Stand-in for Unity's engine (UnityEngine): the host side - scenes, the frame loop, messages, cloning. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Host hooks (not Unity API). See README-engine.md.</summary>
    public static class Engine
    {
        /// <summary>
        /// Game time advances by this fixed step each frame however long the frame takes in real
        /// time, so Time.deltaTime is always 1/30 here, unlike Unity, where it follows the measured
        /// frame time.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Animation> animations = new List<Animation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long nextOrder;
        static int frame;
        static double time;
        static bool building;
        internal static string pendingScene;
        internal static bool quitRequested;
        static Stopwatch clock;
        static double paceStart;

        public static bool HasQuit { get; private set; }
        public static int CurrentScene { get; private set; } = -1;
        public static string CurrentSceneName { get { return CurrentScene < 0 ? "" : scenes[CurrentScene].Key; } }

        /// <summary>Raised by SetNetwork, for transports that follow the device's network.</summary>
        public static event Action<bool> NetworkChanged;

        // ---- scenes ----

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Replaces the scene's objects (DontDestroyOnLoad ones and prefabs stay), builds the new one, then wakes it.</summary>
        public static void LoadScene(string nameOrIndex)
        {
            int index;
            if (!int.TryParse(nameOrIndex, out index))
            {
                index = scenes.FindIndex(s => s.Key == nameOrIndex);
            }
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level '" + nameOrIndex + "' couldn't be loaded: not registered");
                return;
            }
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.asset && !g.keep && g.transform.parent == null)
                {
                    DestroyNow(g);
                }
            }
            CurrentScene = index;
            long first = nextOrder;
            building = true;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.ToArray())
            {
                if (g.order >= first && !g.asset && !g.destroyed && g.activeInHierarchy)
                {
                    Wake(g);
                }
            }
        }

        /// <summary>Marks go and its children as an asset: no messages, not found by Find.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree(true))
            {
                g.asset = true;
            }
        }

        internal static void Register(GameObject g)
        {
            g.order = nextOrder++;
            objects.Add(g);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.asset && !g.destroyed);
        }

        static bool Live(GameObject g)
        {
            return !building && !g.asset && !g.destroyed;
        }

        // ---- activation ----

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (!Live(g) || g.activeInHierarchy == was)
            {
                return;
            }
            if (was)
            {
                Sleep(g);
            }
            else
            {
                Activate(g);
            }
        }

        static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy || g.asset)
            {
                return;
            }
            Wake(g);
            foreach (Transform child in g.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        static void Wake(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!g.activeInHierarchy)
                {
                    return;
                }
                WakeOne(mb);
            }
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(mb, c => true);
                if (mb.enableSent)
                {
                    mb.enableSent = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Sleep(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.go == null || !Live(mb.go) || !mb.go.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                WakeOne(mb);
            }
            else if (mb.enableSent)
            {
                mb.enableSent = false;
                Call(mb, "OnDisable");
            }
        }

        // ---- components ----

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == typeof(Transform))
            {
                return g.transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in r.types.Where(t => t != null && g.GetComponent(t) == null))
                {
                    AddComponent(g, t);
                }
            }
            // No DisallowMultipleComponent check is made, so a second component of such a type is
            // still added; Unity refuses it and logs an error.
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            if (c is MonoBehaviour mb && Live(g) && g.activeInHierarchy)
            {
                WakeOne(mb);
            }
            return c;
        }

        static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            if (c is Animation a)
            {
                animations.Add(a);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null)
            {
                doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.destroyed)
                {
                    return;
                }
                if (Live(g) && g.activeInHierarchy)
                {
                    Sleep(g);
                }
                g.transform.parentTransform?.children.Remove(g.transform);
                g.transform.parentTransform = null;
                Finish(g);
            }
            else if (obj is Component c && !(c is Transform) && !c.destroyed)
            {
                if (c is MonoBehaviour mb && mb.enableSent)
                {
                    mb.enableSent = false;
                    Call(mb, "OnDisable");
                }
                Finish(c);
                c.go.components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        static void Finish(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
            {
                Finish(child.gameObject);
            }
            foreach (Component c in g.components.ToArray())
            {
                Finish(c);
            }
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
            }
            if (c is Animation a)
            {
                animations.Remove(a);
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation;
            }
            if (!building)
            {
                Activate(copy);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name);
            g.self = source.self;
            g.tag = source.tag;
            g.layer = source.layer;
            Transform st = source.transform, t = g.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            t.parentTransform = parent;
            parent?.children.Add(t);
            map[source] = g;
            map[st] = t;
            foreach (Component c in source.components.Where(x => !(x is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return g;
        }

        /// <summary>Copies the fields Unity would serialize (public or [SerializeField]); references into the copy are remapped.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object value;
                    if (CopyValue(f.GetValue(from), map, out value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return true;
            }
            Type t = v.GetType();
            if (v is Object o)
            {
                Object mapped;
                copy = map.TryGetValue(o, out mapped) ? mapped : o;
                return true;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    CopyValue(a.GetValue(i), map, out e);
                    n.SetValue(e, i);
                }
                copy = n;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                {
                    object e;
                    CopyValue(x, map, out e);
                    n.Add(e);
                }
                copy = n;
                return true;
            }
            if (t.IsSerializable && !(v is Delegate) && !(t.Namespace ?? "").StartsWith("System")
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return true;
            }
            return false;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethod).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount)
                    ?? (argCount == 1 ? candidates.FirstOrDefault(m => m.GetParameters().Length == 0) : null);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls m, logging an exception as an error.</summary>
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>Calls every handler of an event, logging exceptions; the others still run.</summary>
        internal static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] actual = ps.Length == 0 ? new object[0] : new[] { Convert(args[0], ps[0].ParameterType) };
            if (Invoke(m, mb, actual) is IEnumerator routine)
            {
                StartCoroutine(mb, routine, null);
            }
            return true;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            try
            {
                return type.IsEnum ? Enum.Parse(type, value.ToString()) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        internal static void Send(GameObject g, string name, object value, SendMessageOptions options, bool broadcast)
        {
            bool received = false;
            foreach (GameObject t in broadcast ? g.Tree(false).ToArray() : new[] { g })
            {
                foreach (MonoBehaviour mb in t.components.OfType<MonoBehaviour>().ToArray())
                {
                    received |= value == null ? Call(mb, name) : Call(mb, name, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver! (" + g.name + ")");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!Live(owner.go) || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                Finish(c);
                return;
            }
            object y = c.routine.Current;
            if (y is IEnumerator nested)
            {
                y = StartCoroutine(c.owner, nested, null);
            }
            c.waitFor = y;
            if (y is WaitForSeconds w)
            {
                c.resumeAt = time + w.seconds;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.done || c.lastFrame == frame)
            {
                return false;
            }
            if (c.waitFor is WaitForSeconds)
            {
                return time >= c.resumeAt - 1e-4;
            }
            if (c.waitFor is Coroutine child)
            {
                return child.done;
            }
            // Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included, resumes
            // next frame as null does; Unity resumes those at the end of the same frame and after
            // the physics step.
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
            {
                Finish(c);
            }
        }

        // ---- frame loop ----

        static bool Ready(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && !mb.go.asset && mb.go.activeInHierarchy;
        }

        /// <summary>One frame: Start, Update, coroutines, animations, OnGUI, then the end-of-frame destroys, quit and level load.</summary>
        public static void Step()
        {
            // No FixedUpdate or LateUpdate message is sent at any point of the frame, unlike
            // Unity, which calls FixedUpdate on its physics steps and LateUpdate after every
            // Update pass.
            frame++;
            time += FrameTime;
            Time.time = (float)time;
            Time.deltaTime = FrameTime;
            Time.frameCount = frame;
            Input.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Ready(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // As in Unity, a behaviour enabled during this pass gets its first Update next frame.
            foreach (MonoBehaviour mb in behaviours.Where(x => Ready(x) && x.started).ToArray())
            {
                if (Ready(mb))
                {
                    Call(mb, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (Ready(c))
                {
                    Advance(c);
                }
            }
            foreach (Animation a in animations.ToArray())
            {
                if (!a.destroyed && a.isActiveAndEnabled && !a.go.asset)
                {
                    a.Advance(FrameTime);
                }
            }
            GUI.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Ready(mb) && mb.started)
                {
                    GUI.owner = mb.go;
                    Call(mb, "OnGUI");
                }
            }
            GUI.EndFrame();
            foreach (KeyValuePair<Object, double> d in doomed.ToArray())
            {
                if (d.Value <= time + 1e-4)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.EndFrame();
            if (quitRequested)
            {
                Quit();
            }
            else if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Runs frames (at least one) for that much game time, paced by TEENPATTI_TIMESCALE game seconds per real second.</summary>
        public static void Run(float gameSeconds)
        {
            if (Paused)
            {
                Thread.Sleep(TimeSpan.FromSeconds(Math.Max(gameSeconds, FrameTime) / TimeScale()));
                return;
            }
            double end = time + gameSeconds - FrameTime / 2;
            do
            {
                Step();
                Pace();
            }
            while (time < end && !HasQuit);
        }

        static double TimeScale()
        {
            double scale;
            string text = Environment.GetEnvironmentVariable("TEENPATTI_TIMESCALE");
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out scale) && scale > 0 ? scale : 1;
        }

        static void Pace()
        {
            double scale = TimeScale();
            if (clock == null)
            {
                clock = Stopwatch.StartNew();
                paceStart = time;
            }
            double ahead = (time - paceStart) / scale - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            else if (ahead < -0.25)
            {
                clock.Restart();
                paceStart = time;
            }
        }

        // ---- host input ----

        /// <summary>Any scene object, inactive too, by name or by a path "a/b/c" that may start at any object; active ones first.</summary>
        /// <summary>"path#N" gives the Nth active object at that path, for rows made from one prefab.</summary>
        public static GameObject Find(string nameOrPath)
        {
            int hash = nameOrPath.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out n))
            {
                string path = nameOrPath.Substring(0, hash);
                foreach (GameObject g in SceneObjects())
                {
                    if (g.activeInHierarchy && FindIn(new[] { g }, path) == g && --n == 0)
                    {
                        return g;
                    }
                }
                return null;
            }
            return FindIn(SceneObjects(), nameOrPath);
        }

        internal static GameObject FindIn(IEnumerable<GameObject> pool, string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            GameObject inactive = null;
            foreach (GameObject g in pool)
            {
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (!rooted || t == null))
                {
                    if (g.activeInHierarchy)
                    {
                        return g;
                    }
                    inactive = inactive ?? g;
                }
            }
            return inactive;
        }

        public static string PathOf(GameObject g)
        {
            Transform p = g.transform.parent;
            return p == null ? g.name : PathOf(p.gameObject) + "/" + g.name;
        }

        public static void PressKey(KeyCode key)
        {
            Input.Queue(key);
        }

        /// <summary>A tap on go: tk2dUIItem OnDown, OnClick, OnRelease; without one, the OnClick message (NGUI, InputToEvent).</summary>
        public static void Click(GameObject go)
        {
            Input.QueueMouse();
            tk2dUIItem[] items = go.GetComponents<tk2dUIItem>();
            foreach (tk2dUIItem item in items)
            {
                item.Press();
            }
            if (items.Length == 0)
            {
                Send(go, "OnClick", null, SendMessageOptions.DontRequireReceiver, false);
            }
        }

        /// <summary>A drag to value on go's tk2dUIProgressBar or tk2dUIScrollbar; false when it has neither.</summary>
        public static bool Slide(GameObject go, float value)
        {
            tk2dUIProgressBar bar = go.GetComponent<tk2dUIProgressBar>();
            tk2dUIScrollbar scroll = go.GetComponent<tk2dUIScrollbar>();
            bar?.Slide(value);
            scroll?.Slide(value);
            return bar != null || scroll != null;
        }

        /// <summary>A tap on go's tk2dUIToggleButton; false when it has none.</summary>
        public static bool Toggle(GameObject go)
        {
            tk2dUIToggleButton toggle = go.GetComponent<tk2dUIToggleButton>();
            toggle?.Flip();
            return toggle != null;
        }

        /// <summary>go.SendMessage(method[, arg]); a missing receiver is logged.</summary>
        public static void Send(GameObject go, string method, object arg = null)
        {
            Send(go, method, arg, SendMessageOptions.RequireReceiver, false);
        }

        /// <summary>GUI buttons with that label return true next frame; true when one was drawn last frame.</summary>
        public static bool QueueGuiClick(string label)
        {
            lock (GUI.clicks)
            {
                GUI.clicks.Add(label);
            }
            return GUI.buttons.Contains(label);
        }

        public static void SetGuiText(string text)
        {
            GUI.typed = text;
        }

        public static void SetNetwork(bool on)
        {
            Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            NetworkChanged?.Invoke(on);
        }

        /// <summary>While paused (as a phone app in the background) Run lets time pass without frames.</summary>
        public static bool Paused { get; private set; }

        /// <summary>Sends OnApplicationPause(paused) to every running script.</summary>
        public static void Pause(bool paused)
        {
            Paused = paused;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Ready(mb))
                {
                    Call(mb, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>OnApplicationQuit to every running script, then HasQuit.</summary>
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Ready(mb))
                {
                    Call(mb, "OnApplicationQuit");
                }
            }
            HasQuit = true;
        }

        static string ShownText(Component c)
        {
            if (c is tk2dTextMesh mesh)
            {
                return mesh.text;
            }
            if (c is UILabel label)
            {
                return label.text;
            }
            if (c is tk2dUITextInput input)
            {
                return "<" + input.Text + ">";
            }
            if (c is EnergyBar bar)
            {
                return "[bar " + Mathf.RoundToInt(bar.ValueF * 100) + "%]";
            }
            SpriteRenderer sr = c as SpriteRenderer;
            return sr != null && sr.sprite != null && sr.enabled ? "(sprite " + sr.sprite.name + ")" : null;
        }

        /// <summary>"path: text" per active text mesh or label, and per object that drew GUI in the last frame.</summary>
        public static string ScreenListing()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject g in SceneObjects().Where(x => x.activeInHierarchy))
            {
                foreach (Component c in g.components)
                {
                    string text = ShownText(c);
                    if (!string.IsNullOrEmpty(text))
                    {
                        sb.AppendLine(PathOf(g) + ": " + text.Replace("\n", "\\n"));
                    }
                }
            }
            foreach (IGrouping<GameObject, KeyValuePair<GameObject, string>> drawn in GUI.shown.Where(e => e.Key != null).GroupBy(e => e.Key))
            {
                sb.AppendLine(PathOf(drawn.Key) + ": " + string.Join(" | ", drawn.Select(e => e.Value.Replace("\n", "\\n"))));
            }
            return sb.ToString();
        }
    }
}
