// Stand-in for the Unity player loop (Unity engine): not Unity API; the host and the tests drive frames through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Seconds of game time per Step (Time.deltaTime at timeScale 1); FixedUpdate runs every Time.fixedDeltaTime.
        public const float FrameStep = 1f / 30f;

        // Exceptions thrown by scripts (Unity logs them and goes on); also printed.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> _dontDestroy = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                go._destroyed = true;
                foreach (Component component in go._components)
                {
                    component._destroyed = true;
                }
            }
            _objects.Clear();
            _dontDestroy.Clear();
            _pendingDestroy.Clear();
            _coroutines.Clear();
            Exceptions.Clear();
            Time.Reset();
            Input.Clear();
            Random.Reseed();
            Physics.Reset();
            Resources.ClearCache();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        public static void Start(string firstScene)
        {
            Reset();
            Application.LoadLevel(firstScene);
            Step();
        }

        public static void Step()
        {
            Time.BeginFrame(FrameStep);
            Input.BeginFrame();
            RunStarts();
            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-5f)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                ResumeCoroutines(typeof(WaitForFixedUpdate));
                Time._inFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(null);
            Broadcast("LateUpdate");
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component component in go._components.ToArray())
                    {
                        component.EngineTick(Time.deltaTime);
                    }
                }
            }
            Broadcast("OnGUI");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            ProcessDestroys();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Touch(float x, float y)
        {
            Input.QueueTouch(x, y);
        }

        // A touch that begins at (x, y), moves to (toX, toY) in the next frame and ends in the one after.
        public static void Drag(float x, float y, float toX, float toY)
        {
            Input.QueueDrag(x, y, toX, toY);
        }

        public static void Key(KeyCode key)
        {
            Input.QueueKey(key);
        }

        // The nth (from 1) active object whose path ends with pathSuffix, in the order the objects were made.
        public static GameObject FindActive(string pathSuffix, int nth = 1)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.activeInHierarchy && PathMatches(go, pathSuffix) && --nth == 0)
                {
                    return go;
                }
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            Transform parent = go.transform._parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        public static List<GameObject> AllObjects()
        {
            return new List<GameObject>(_objects);
        }

        // True when go's path ends with the given path, whole name segments (a leading "/" anchors at a root).
        internal static bool PathMatches(GameObject go, string path)
        {
            bool anchored = path.StartsWith("/");
            string[] parts = path.TrimStart('/').Split('/');
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t._parent;
            }
            return !anchored || t == null;
        }

        internal static int RootIndex(Transform t)
        {
            int index = 0;
            foreach (GameObject go in _objects)
            {
                if (go.transform == t)
                {
                    return index;
                }
                if (go.transform._parent == null)
                {
                    index++;
                }
            }
            return -1;
        }

        // A MonoBehaviour (or other) type of the game found by class name across the loaded assemblies.
        internal static Type FindType(string name)
        {
            Type found;
            if (_types.TryGetValue(name, out found))
            {
                return found;
            }
            if (!_appAssembliesLoaded)
            {
                LoadAppAssemblies();
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.Name == name && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                        && (found == null || type.Namespace == null))
                    {
                        found = type;
                    }
                }
            }
            _types[name] = found;
            return found;
        }

        private static bool _appAssembliesLoaded;

        // The game's assembly may not be loaded yet when only the stand-in has been touched: load the app's own dlls.
        private static void LoadAppAssemblies()
        {
            _appAssembliesLoaded = true;
            HashSet<string> loaded = new HashSet<string>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                loaded.Add(assembly.GetName().Name);
            }
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (loaded.Contains(System.IO.Path.GetFileNameWithoutExtension(file)))
                {
                    continue;
                }
                try
                {
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (Exception)
                {
                }
            }
        }

        // ---- Scenes ----

        internal static void LoadScene(string sceneName, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (go.transform._parent == null && !_dontDestroy.Contains(go) && !go._destroyed)
                    {
                        DestroyNow(go);
                    }
                }
            }
            GameObject root = new GameObject(sceneName);
            Type type = FindType(sceneName);
            if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                Component component = root.AddComponentQuietly(type);
                FieldFill.Fill(component, false);
                Resources.MergeScene(root);
                // The scene's own object carries the AudioSource its BGM plays on (gameObject.audio).
                root.AddComponentQuietly(typeof(AudioSource));
            }
            Application._loadedLevelName = sceneName;
            Awaken(root);
        }

        // ---- Messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!_methods.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _methods[type] = methods;
            }
            MethodInfo found;
            if (methods.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[name] = found;
            return found;
        }

        // Calls the named message on a script component; a returned IEnumerator runs as a coroutine.
        internal static bool Send(Component component, string name, object arg)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return false;
            }
            MethodInfo method = FindMethod(component.GetType(), name);
            if (method == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                Type parameterType = parameters[0].ParameterType;
                args = new object[] { arg != null || !parameterType.IsValueType ? arg : Activator.CreateInstance(parameterType) };
            }
            try
            {
                IEnumerator routine = method.Invoke(component, args) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Out.WriteLine("Exception: " + e);
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in go._components.ToArray())
            {
                if (!component._destroyed && Send(component, name, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // Every enabled script on an active object that has had Start.
        private static void Broadcast(string name)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go._components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour._started && behaviour._enabled && !behaviour._destroyed && go.activeInHierarchy)
                    {
                        Send(behaviour, name, null);
                    }
                }
            }
        }

        private static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                bool any = false;
                foreach (GameObject go in _objects.ToArray())
                {
                    foreach (Component component in go._components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null && behaviour._awoken && !behaviour._started && behaviour._enabled
                            && !behaviour._destroyed && go.activeInHierarchy)
                        {
                            behaviour._started = true;
                            any = true;
                            Send(behaviour, "Start", null);
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // Awake (once) and OnEnable for a component whose object is active in the scene; otherwise later.
        internal static void Awaken(Component component)
        {
            GameObject go = component._gameObject;
            if (go == null || go._template || component._destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!component._awoken)
            {
                component._awoken = true;
                Send(component, "Awake", null);
            }
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour._enabled && !behaviour._enableSent && !behaviour._destroyed && go.activeInHierarchy)
            {
                behaviour._enableSent = true;
                Send(behaviour, "OnEnable", null);
            }
        }

        internal static void Awaken(GameObject go)
        {
            if (go._template || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go._components.ToArray())
            {
                Awaken(component);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        private static void Disable(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour._enableSent)
                {
                    behaviour._enableSent = false;
                    Send(behaviour, "OnDisable", null);
                }
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null)
                {
                    StopCoroutines(script);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                Disable(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (go._template || before == after)
            {
                return;
            }
            if (after)
            {
                Awaken(go);
            }
            else
            {
                Disable(go);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            GameObject go = behaviour._gameObject;
            if (go == null || !behaviour._awoken || !go.activeInHierarchy)
            {
                return;
            }
            if (behaviour._enabled && !behaviour._enableSent)
            {
                behaviour._enableSent = true;
                Send(behaviour, "OnEnable", null);
            }
            else if (!behaviour._enabled && behaviour._enableSent)
            {
                behaviour._enableSent = false;
                Send(behaviour, "OnDisable", null);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time._time + delay));
        }

        private static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = _pendingDestroy.FindAll(p => p.Value <= Time._time + 1e-5f);
            _pendingDestroy.RemoveAll(p => p.Value <= Time._time + 1e-5f);
            foreach (KeyValuePair<Object, float> pair in due)
            {
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the Transform component of a GameObject is not allowed");
                    return;
                }
                DestroyComponent(component);
                component._gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            foreach (Transform child in go.transform._children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component component in go._components.ToArray())
            {
                DestroyComponent(component);
            }
            go._destroyed = true;
            Transform parent = go.transform._parent;
            if (parent != null)
            {
                parent._children.Remove(go.transform);
            }
            _objects.Remove(go);
            _dontDestroy.Remove(go);
        }

        private static void DestroyComponent(Component component)
        {
            if (component._destroyed)
            {
                return;
            }
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour._enableSent)
            {
                behaviour._enableSent = false;
                Send(behaviour, "OnDisable", null);
            }
            if (component._awoken)
            {
                Send(component, "OnDestroy", null);
            }
            component._destroyed = true;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                if (coroutine._owner == owner)
                {
                    coroutine._done = true;
                }
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine._frame = Time.frameCount;
            try
            {
                if (coroutine._owner == null || !coroutine._routine.MoveNext())
                {
                    coroutine._done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine._done = true;
                Report(e);
                return;
            }
            object wait = coroutine._routine.Current;
            IEnumerator nested = wait as IEnumerator;
            if (nested != null)
            {
                wait = StartCoroutine(coroutine._owner, nested);
            }
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
            {
                coroutine._resumeTime = Time._time + seconds._seconds;
            }
            coroutine._wait = wait;
        }

        private static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (!coroutine._done && IsReady(coroutine, phase))
                {
                    Advance(coroutine);
                }
            }
            _coroutines.RemoveAll(c => c._done);
        }

        private static bool IsReady(Coroutine coroutine, Type phase)
        {
            object wait = coroutine._wait;
            if (wait is WaitForFixedUpdate || wait is WaitForEndOfFrame)
            {
                return wait.GetType() == phase;
            }
            if (phase != null || coroutine._frame == Time.frameCount)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time._time >= coroutine._resumeTime - 1e-5f;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait)._done;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            return true;
        }
    }
}
