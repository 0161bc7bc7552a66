// Part of the stand-in for the Unity engine: the engine's own work, and the host API (not Unity
// API) that the host program and the tests drive it with: scenes, frames, input, messages,
// coroutines, destroying, copying, and the blank placeholders that stand for missing art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Scene { public string name; public int index; public Action build; }
        sealed class Timer { public Object target; public string method; public float at; }

        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Scene> scenes = new Dictionary<string, Scene>(StringComparer.OrdinalIgnoreCase);
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> invokes = new List<Timer>(), destroys = new List<Timer>();
        static readonly List<List<Action>> inputFrames = new List<List<Action>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool holding;
        static readonly List<Component> held = new List<Component>();

        internal static int loadedLevel;
        internal static string loadedLevelName = "";
        internal static object pendingLevel;

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>The live objects at the top of the scene's hierarchy.</summary>
        public static IEnumerable<GameObject> RootObjects
        {
            get { return objects.Where(go => go.transform.parent == null && !go.prefab).ToList(); }
        }

        /// <summary>Whether the object is a blank placeholder standing for missing art or scene content.</summary>
        public static bool IsPlaceholder(Object o) { return !ReferenceEquals(o, null) && o.placeholder; }

        /// <summary>Registers a scene: its name, its build index and the builder that places its objects.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new Scene { name = name, index = buildIndex, build = build };
        }

        /// <summary>Loads a scene now: the scene's objects go (but those kept with DontDestroyOnLoad),
        /// the builder runs with messages held, null serialized references get placeholders, then
        /// Awake/OnEnable and OnLevelWasLoaded.</summary>
        public static void LoadScene(string name)
        {
            Scene scene;
            if (!scenes.TryGetValue(name, out scene))
            {
                Console.Error.WriteLine("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.prefab) DestroyNow(go);
            loadedLevel = scene.index;
            loadedLevelName = scene.name;
            holding = true;
            held.Clear();
            try { scene.build(); }
            catch (Exception e) { LogException(e); }
            foreach (Component c in held.ToArray())
                if (!c.destroyed && !c.gameObject.prefab) FillReferences(c, 0);
            holding = false;
            held.Clear();
            foreach (GameObject root in RootObjects) Refresh(root);
            foreach (MonoBehaviour m in RunningScripts()) Send(m, "OnLevelWasLoaded", scene.index, true);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            if (inputFrames.Count > 0)
            {
                foreach (Action a in inputFrames[0]) a();
                inputFrames.RemoveAt(0);
            }
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> starting = RunningScripts().Where(m => !m.started).ToList();
                if (starting.Count == 0) break;
                foreach (MonoBehaviour m in starting)
                    if (m.running && !m.started && !m.destroyed) { m.started = true; Send(m, "Start"); }
            }
            // Each running, started script gets Update, then LateUpdate, then OnGUI once per frame
            // here; Unity calls OnGUI several times a frame, once for each GUI event such as
            // layout and repaint.
            SendToAll("Update");
            RunCoroutines();
            foreach (Timer t in invokes.Where(t => t.at <= Time.time).ToList())
            {
                invokes.Remove(t);
                if (t.target) Call((MonoBehaviour)t.target, t.method, null, false);
            }
            SendToAll("LateUpdate");
            // Only a renderer that turns visible sends a message, OnBecameVisible to the running
            // scripts on its object; Unity also sends OnBecameInvisible when a renderer stops
            // being seen, and nothing here sends that.
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Renderer r && r.seenVisible != r.isVisible)
                    {
                        r.seenVisible = !r.seenVisible;
                        if (r.seenVisible)
                            foreach (Component s in go.components.ToArray())
                                if (s is MonoBehaviour m && m.running) Send(m, "OnBecameVisible");
                    }
            SendToAll("OnGUI");
            foreach (Timer t in destroys.Where(t => t.at <= Time.time).ToList())
            {
                destroys.Remove(t);
                DestroyNow(t.target);
            }
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                string name = level as string ?? scenes.Values.Where(s => s.index == (int)level).Select(s => s.name).FirstOrDefault() ?? level.ToString();
                LoadScene(name);
            }
            Input.down.Clear();
            Input.up.Clear();
            Input.clicks.Clear();
        }

        /// <summary>Runs frames of 1/30 s for the given game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30f - 0.001f);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Presses a key: down on the next frame not yet given input, up on the one after.</summary>
        public static void QueueKey(KeyCode key)
        {
            int slot = inputFrames.Count;
            InputAt(slot).Add(() => Input.down.Add(key));
            InputAt(slot + 1).Add(() => Input.up.Add(key));
        }

        /// <summary>Clicks a mouse button at a screen point (origin bottom left): down and up on the
        /// next frame not yet given input; the mouse then stays there.</summary>
        public static void QueueClick(Vector3 screenPoint, int button)
        {
            KeyCode key = KeyCode.Mouse0 + button;
            InputAt(inputFrames.Count).Add(() =>
            {
                Input.mousePosition = screenPoint;
                Input.down.Add(key);
                Input.up.Add(key);
                if (button == 0) Input.clicks.Add(screenPoint);
            });
        }

        /// <summary>Drags with the left button: down at one screen point on the next frame not yet given
        /// input, held while the mouse moves to the other over the frames after, up there on the last.</summary>
        public static void QueueDrag(Vector3 from, Vector3 to, int frames)
        {
            int slot = inputFrames.Count;
            for (int i = 0; i <= frames; i++)
            {
                Vector3 point = Vector3.Lerp(from, to, (float)i / frames);
                bool first = i == 0, last = i == frames;
                InputAt(slot + i).Add(() =>
                {
                    Input.mousePosition = point;
                    if (first) Input.down.Add(KeyCode.Mouse0);
                    if (last) Input.up.Add(KeyCode.Mouse0);
                });
            }
        }

        static List<Action> InputAt(int slot)
        {
            while (inputFrames.Count <= slot) inputFrames.Add(new List<Action>());
            return inputFrames[slot];
        }

        /// <summary>Destroys every object (also those kept on load) and clears time, input, timers,
        /// coroutines, loaded resources and the scene registry.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            inputFrames.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.clicks.Clear();
            Input.mousePosition = Vector3.zero;
            Resources.loaded.Clear();
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            holding = false;
            held.Clear();
            pendingLevel = null;
            loadedLevel = 0;
            loadedLevelName = "";
            HasQuit = false;
        }

        // ---- objects and components ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> SceneObjects() { return objects; }

        internal static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            type = engineAssembly.GetType("UnityEngine." + name)
                ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new ArgumentException("AddComponent: no component type named " + name);
            return types[name] = type;
        }

        static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (holding) held.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = Attach(go, Concrete(type) ?? type);
            Refresh(go);
            return c;
        }

        static Type Concrete(Type type)
        {
            if (type == typeof(Renderer)) return typeof(MeshRenderer);
            if (type == typeof(Collider)) return typeof(BoxCollider);
            if (type == typeof(Texture)) return typeof(Texture2D);
            return type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform) ? null : type;
        }

        // A blank component that a placeholder object answers GetComponent with.
        internal static Component AddBlank(GameObject go, Type type, int depth = 0)
        {
            Type t = Concrete(type);
            if (t == null) return null;
            Component c = Attach(go, t);
            c.placeholder = true;
            FillReferences(c, depth);
            Refresh(go);
            return c;
        }

        // A blank placeholder of any engine object kind, named after what it stands for.
        internal static Object Blank(Type type, string name, int depth = 0)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return new GameObject(name) { placeholder = true };
            if (type == typeof(Transform)) return new GameObject(name) { placeholder = true }.transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (Concrete(type) == null) return null;
                return AddBlank(new GameObject(name) { placeholder = true }, type, depth);
            }
            Type concrete = Concrete(type);
            if (concrete == null) return null;
            Object o = (Object)Activator.CreateInstance(concrete, true);
            o.name = name;
            o.placeholder = true;
            return o;
        }

        // Gives each null serialized reference of a script a blank placeholder named after the field.
        static void FillReferences(Component c, int depth)
        {
            if (depth > 2) return;
            for (Type t = c.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && Serialized(f) && f.GetValue(c) == null)
                    {
                        Object blank = Blank(f.FieldType, f.Name, depth + 1);
                        if (blank != null) f.SetValue(c, blank);
                    }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == engineAssembly);
        }

        // Instantiate: copies the object, its children and their components; references into the
        // copied hierarchy point at the copies.
        internal static GameObject CopyHierarchy(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(original, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(AllInstance))
                            if (Serialized(f)) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            Refresh(copy);
            return copy;
        }

        static GameObject CopyObject(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            GameObject to = new GameObject(from.name) { placeholder = from.placeholder, layer = from.layer, tag = from.tag, active = from.active };
            Transform ft = from.transform, tt = to.transform;
            map[from] = to;
            map[ft] = tt;
            tt.localPosition = ft.localPosition;
            tt.localRotation = ft.localRotation;
            tt.localScale = ft.localScale;
            tt.SetParentLocal(parent);
            foreach (Component c in from.components.Skip(1).ToList())
            {
                Component d = Attach(to, c.GetType());
                d.placeholder = c.placeholder;
                map[c] = d;
            }
            foreach (Transform child in ft.children.ToList()) CopyObject(child.gameObject, tt, map);
            return to;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is System.Array array)
            {
                System.Array copy = (System.Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            // Only arrays and List<T> get a new container; any other reference value in a
            // serialized field, such as an instance of a plain serializable class, is shared by
            // original and copy, whereas Unity's Instantiate gives the copy its own instance.
            return value;
        }

        // ---- activity and messages ----

        // Sends Awake/OnEnable/OnDisable to the components below go whose activity changed.
        internal static void Refresh(GameObject go)
        {
            if (!holding && !go.destroyed) RefreshTree(go, go.activeInHierarchy);
        }

        static void RefreshTree(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                bool run = active && (!(c is Behaviour b) || b.enabled);
                if (run == c.running) continue;
                c.running = run;
                Send(c, run ? "OnEnable" : "OnDisable");
                if (!active) StopCoroutines(c as MonoBehaviour, null);
            }
            foreach (Transform child in go.transform.children.ToArray())
                RefreshTree(child.gameObject, active && child.gameObject.active);
        }

        static List<MonoBehaviour> RunningScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour m && m.running) list.Add(m);
            return list;
        }

        static void SendToAll(string method)
        {
            foreach (MonoBehaviour m in RunningScripts())
                if (m.running && m.started && !m.destroyed) Send(m, method);
        }

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, withArg), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(AllInstance).Where(mi => mi.Name == name && mi.GetParameters().Length <= (withArg ? 1 : 0))
                    .OrderByDescending(mi => mi.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, withArg)] = found;
        }

        // Calls a script's method by name whatever its access; a script's exception is logged, as Unity does.
        internal static object Call(MonoBehaviour m, string name, object value, bool withArg)
        {
            MethodInfo mi = FindMethod(m.GetType(), name, withArg);
            if (mi == null) return null;
            try { return mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 1 ? new[] { value } : null, null); }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // The script's exception and its stack down to the engine's call, on standard error.
        static void LogException(Exception e)
        {
            Console.Error.WriteLine(string.Join(Environment.NewLine, e.ToString().Split('\n')
                .Select(l => l.TrimEnd('\r')).Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains("UnityEngine.Engine."))));
        }

        // A message; one written as a coroutine (IEnumerator Start()) runs as one.
        static void Send(Component c, string method, object value = null, bool withArg = false)
        {
            if (c is MonoBehaviour m && Call(m, method, value, withArg) is IEnumerator routine) StartCoroutine(m, routine, null);
        }

        internal static void SendMessage(GameObject go, string method, object value, bool withArg)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && FindMethod(m.GetType(), method, withArg) != null)
                {
                    received = true;
                    Send(m, method, value, withArg);
                }
            if (!received) Console.Error.WriteLine("SendMessage " + method + " has no receiver!");
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = owner, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.waitFor = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested, null);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.lastFrame == Time.frameCount) continue;
                // WaitForSeconds waits on Time.time, a Coroutine waits until it is done, a WWW
                // waits on its download, and anything else, null included, resumes on the next
                // frame after Update; Unity resumes a WaitForEndOfFrame at the end of the same
                // frame instead.
                bool ready = c.waitFor is WaitForSeconds ? Time.time >= c.resumeAt
                    : c.waitFor is Coroutine k ? k.done
                    : c.waitFor is WWW www ? www.WaitDone(Time.deltaTime)
                    : true;
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Stops the owner's coroutines started by that method name (all of them when name is null).
        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            if (owner == null) return;
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Timer { target = owner, method = method, at = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(t => t.target == owner && t.method == method);
        }

        // ---- destroying ----

        internal static void DestroyLater(Object obj, float delay)
        {
            if (obj) destroys.Add(new Timer { target = obj, at = Time.time + delay });
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.Detach();
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                // A Transform is silently left alone here, where Unity logs an error for
                // destroying one.
                if (c is Transform) return;
                Retire(c);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Retire(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Retire(Component c)
        {
            if (c.running) { c.running = false; Send(c, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
        }
    }
}
