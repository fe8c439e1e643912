// A stand-in for Unity's engine, written for this project: the frame, scenes, coroutines, time,
// input, and the controls of the host that plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: it registers a builder for each build index and runs the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool prefabMode;
        internal static double time;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;

        public static int activeScene { get; private set; } = -1;
        public static bool quitRequested { get; internal set; }

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>
        /// Builds a prefab: its objects join no scene and get no message; only their copies live.
        /// </summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            prefabMode = true;
            try
            {
                return build();
            }
            finally
            {
                prefabMode = false;
            }
        }

        /// <summary>
        /// Destroys every object and forgets loads, coroutines, contacts, input and the quit.
        /// </summary>
        public static void Reset()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            destroyQueue.Clear();
            loads.Clear();
            routines.Clear();
            Physics.contacts.Clear();
            Input.Clear();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            quitRequested = false;
            activeScene = -1;
        }

        /// <summary>
        /// One frame of 0.02 s: scene load, Start, FixedUpdate and physics, Update, coroutines, then
        /// what Destroy was given goes.
        /// </summary>
        public static void Frame()
        {
            time += Time.deltaTime;
            AsyncOperation load = loads.FirstOrDefault(l => l.allowSceneActivation);
            loads.ForEach(l => l.progress = 0.9f);
            if (load != null)
            {
                loads.Remove(load);
                Load(load.scene);
                load.progress = 1;
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.alive || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (time >= routine.resume && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
            foreach (Object obj in destroyQueue.ToArray())
            {
                Remove(obj);
            }
            destroyQueue.Clear();
            Input.EndFrame();
        }

        static void Load(int buildIndex)
        {
            foreach (GameObject obj in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                Remove(obj);
            }
            activeScene = buildIndex;
            building = true;
            builders[buildIndex]();
            building = false;
            objects.ToList().ForEach(Awaken);
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (GameObject part in gameObject.Tree().ToArray())
                {
                    part.destroyed = true;
                    objects.Remove(part);
                }
                gameObject.transform.Detach();
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// The enabled behaviours on active objects, in the order they came to be.
        /// </summary>
        static MonoBehaviour[] Live() => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToArray();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Awake for each behaviour of an active object that has not had it, unless a scene is being
        /// built: then it waits until the whole scene stands.
        /// </summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (building || gameObject.isPrefab)
            {
                return;
            }
            foreach (GameObject part in gameObject.Tree().Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (MonoBehaviour behaviour in part.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
        }

        /// <summary>
        /// Calls the behaviour's own method of that name, if it has one, with the argument if it
        /// takes one. What it throws is logged, as Unity does, and the frame goes on.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string name, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[(type, name)] = method;
            }
            try
            {
                return method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield and sets when it resumes: after WaitForSeconds once
        /// that much time has passed, else in the next frame.
        /// </summary>
        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resume = time + (wait != null ? wait.seconds - 1e-4 : Time.deltaTime / 2);
            return true;
        }

        /// <summary>
        /// Copies the object with its children and components; a field that pointed into the
        /// original points to the copy's own part.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> parts = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, parts);
            foreach (Component component in parts.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (field.GetValue(component) is Object part && parts.TryGetValue(part, out Object own))
                        {
                            field.SetValue(component, own);
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> parts)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            parts[original] = copy;
            parts[original.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component own = component.Copy();
                copy.Attach(own);
                parts[component] = own;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, parts);
            }
            return copy;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resume;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        None, Space, Tab, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>
    /// Keys and axes as the host sets them; GetKeyDown is true in the one frame after a press.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> letGo = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>
        /// The host presses the key for the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Hold(key);
            letGo.Add(key);
        }

        public static void Hold(KeyCode key)
        {
            down.Add(key);
            held.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            held.ExceptWith(letGo);
            letGo.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
        }
    }

    public enum CursorLockMode
    {
        None, Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>
        /// Recorded for the host, which stops.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    /// <summary>
    /// The log goes to standard error; DrawRay draws nothing, as it is an editor gizmo.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    public class AsyncOperation
    {
        internal readonly int scene;
        public bool allowSceneActivation = true;

        internal AsyncOperation(int scene)
        {
            this.scene = scene;
        }

        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene asked for loads at the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation load = new AsyncOperation(sceneBuildIndex);
            Engine.loads.Add(load);
            return load;
        }
    }
}
