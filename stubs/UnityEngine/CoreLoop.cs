// Stand-in for the Unity engine (the player loop, Time, coroutines, Debug), not the engine: a host-driven frame loop that wakes, starts and updates scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine time: the host steps frames of 0.02 s, scaled by timeScale.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// In this stub, deltaTime is always FrameSeconds times timeScale (0.02 s per frame at
        /// scale 1), not the measured length of the last frame as in Unity.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameSeconds;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int yieldFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Log lines go to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// In this stub, warnings and errors go to the console exactly as plain Log lines, with no
        /// level attached, while Unity marks them as warnings or errors.
        /// </summary>
        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.errors.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>
    /// Stand-in only: the calls the host makes in place of the engine's own loop.
    /// Per frame: Starts (in the order the scripts were added), physics step, WaitForFixedUpdate resumes, Updates, other resumes,
    /// WaitForEndOfFrame resumes, delayed destroys, then a pending scene load.
    /// </summary>
    public static class EngineLoop
    {
        public const float FrameSeconds = 0.02f;

        /// <summary>Exceptions thrown by game code, logged and survived as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static void Step()
        {
            Engine.Frame();
        }

        /// <summary>Destroys every object and sets the clock and engine state back to the start.</summary>
        public static void Reset()
        {
            Engine.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            errors.Clear();
        }
    }

    /// <summary>
    /// The object registry, life cycle and coroutine scheduler behind the stand-in.
    /// </summary>
    internal static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<MonoBehaviour> pendingWake;
        internal static int? pendingScene;
        internal static Action<int> sceneBuilder;

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed).ToArray();
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void Clear()
        {
            DestroyAll();
            coroutines.Clear();
            delayedDestroys.Clear();
            pendingScene = null;
        }

        /// <summary>
        /// Builds a scene: scripts added meanwhile wake only after the whole scene is built. A build
        /// inside another wakes with the outer one.
        /// </summary>
        internal static void Build(Action build)
        {
            if (pendingWake != null)
            {
                build();
                return;
            }
            pendingWake = new List<MonoBehaviour>();
            try
            {
                build();
            }
            finally
            {
                List<MonoBehaviour> wake = pendingWake;
                pendingWake = null;
                foreach (MonoBehaviour behaviour in wake)
                {
                    if (Object.Alive(behaviour) && behaviour.gameObject.activeInHierarchy)
                    {
                        Wake(behaviour);
                    }
                }
            }
        }

        /// <summary>Destroys every object of the scene and drops them from the registry.</summary>
        private static void DestroyAll()
        {
            foreach (GameObject g in LiveObjects())
            {
                if (g.transform.parent == null)
                {
                    Destroy(g);
                }
            }
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy)
            {
                WakeOrQueue(behaviour);
            }
        }

        /// <summary>Wakes a script at once, or after the scene being built is complete.</summary>
        private static void WakeOrQueue(MonoBehaviour behaviour)
        {
            if (pendingWake != null)
            {
                pendingWake.Add(behaviour);
            }
            else
            {
                Wake(behaviour);
            }
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake", null);
            }
            if (behaviour.enabled && Object.Alive(behaviour))
            {
                Call(behaviour, "OnEnable", null);
            }
        }

        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            foreach (GameObject g in Affected(root))
            {
                foreach (MonoBehaviour behaviour in g.GetComponents<MonoBehaviour>())
                {
                    if (nowActive)
                    {
                        WakeOrQueue(behaviour);
                    }
                    else
                    {
                        Sleep(behaviour);
                    }
                }
            }
        }

        private static IEnumerable<GameObject> Affected(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject g in Affected(child.gameObject))
                    {
                        yield return g;
                    }
                }
            }
        }

        private static void Sleep(MonoBehaviour behaviour)
        {
            if (behaviour.awoken && behaviour.enabled)
            {
                Call(behaviour, "OnDisable", null);
            }
            StopCoroutines(c => c.owner == behaviour);
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                bool active = gameObject.activeInHierarchy;
                foreach (GameObject g in gameObject.Subtree().ToArray())
                {
                    foreach (Component component in g.components.ToArray())
                    {
                        DestroyComponent(component, active);
                    }
                    g.destroyed = true;
                }
                gameObject.transform.SetParent(null, false);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component, component.gameObject.activeInHierarchy);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component component, bool active)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (active)
                {
                    Sleep(behaviour);
                }
                if (behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy", null);
                }
            }
            component.destroyed = true;
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                    if (found != null)
                    {
                        break;
                    }
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a life-cycle or message method if the script has it; an exception is logged, as Unity does.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string name, object argument)
        {
            MethodInfo method = Find(behaviour.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                object result = method.Invoke(behaviour, arguments);
                if (result is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToArray())
            {
                c.done = true;
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Debug.LogException(e);
            }
            if (coroutine.done)
            {
                return;
            }
            object current = coroutine.routine.Current;
            if (current is IEnumerator nested)
            {
                current = coroutine.owner.StartCoroutine(nested);
            }
            if (current is WaitForSeconds wait)
            {
                wait.until = Time.time + wait.seconds;
            }
            coroutine.waitFor = current;
            coroutine.yieldFrame = Time.frameCount;
        }

        private static void Resume(Func<object, bool> ready)
        {
            coroutines.RemoveAll(c => c.done);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.yieldFrame < Time.frameCount && ready(c.waitFor))
                {
                    Advance(c);
                }
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return Object.Alive(behaviour) && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = EngineLoop.FrameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;

            MonoBehaviour[] behaviours = LiveObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).OrderBy(b => b.order).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.awoken && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }

            // In this stub, physics steps exactly once per frame by deltaTime, while Unity may run
            // zero or several fixed steps per frame to keep pace with fixedDeltaTime.
            if (Time.deltaTime > 0)
            {
                PhysicsWorld.Step(Time.deltaTime);
                Resume(w => w is WaitForFixedUpdate);
            }

            // In this stub, Update is the only per-frame message sent to scripts, while Unity also
            // calls FixedUpdate and LateUpdate.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Call(behaviour, "Update", null);
                }
            }

            Resume(w => !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame)
                && (!(w is WaitForSeconds s) || Time.time >= s.until - 0.00001f)
                && (!(w is Coroutine c) || c.done));
            Resume(w => w is WaitForEndOfFrame);

            foreach (KeyValuePair<Object, float> pair in delayedDestroys.ToArray())
            {
                if (Time.time >= pair.Value)
                {
                    delayedDestroys.Remove(pair);
                    Destroy(pair.Key);
                }
            }

            if (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                DestroyAll();
                sceneBuilder(index);
            }
        }
    }
}
