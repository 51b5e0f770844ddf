// Stand-in for the Unity player, for the host (example/) and the tests to drive: scenes that the host
// registers, the frames on a simulated clock, 2D triggers, coroutines and destroys. It is also the
// renderer's stand-in: each change that a player would see or hear is printed once, as a line that
// starts with the simulated time and the object's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static TextWriter output = Console.Out;
        internal static readonly CultureInfo numbers = CultureInfo.InvariantCulture;
        internal static List<GameObject> objects = new List<GameObject>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Routine> routines = new List<Routine>();
        static List<(Object target, float time)> destroys = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frames;

        class Routine
        {
            public Component owner;
            public IEnumerator steps;
            public float resume;
        }

        public static void Reset(TextWriter writer)
        {
            output = writer;
            objects.Clear();
            scenes.Clear();
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Random.generator = new System.Random(1);
            RenderSettings.shownSkybox = null;
            frames = 0;
            Time.time = 0f;
            Time.deltaTime = 1f / 60f;
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // A prefab is not in the scene: it neither updates nor collides; its clones do.
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
        }

        public static void Key(KeyCode key, bool down)
        {
            if (down)
            {
                Input.held.Add(key);
                Input.down.Add(key);
            }
            else
            {
                Input.held.Remove(key);
                Input.up.Add(key);
            }
        }

        // One frame: the host's input, Start, triggers, Update, coroutines, destroys.
        public static void Frame(Action input)
        {
            frames++;
            Time.time = frames * Time.deltaTime;
            Catch(input);
            // A scene that a Start loads gets its Start in the same frame.
            List<MonoBehaviour> waiting;
            while ((waiting = Live<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in waiting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Triggers();
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            // Coroutines stop here only when their owner is destroyed, whereas Unity also stops
            // them when the object is deactivated.
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (Time.time >= routine.resume)
                {
                    Step(routine);
                }
            }
            foreach (var destroy in destroys.ToArray())
            {
                if (Time.time >= destroy.time)
                {
                    destroys.Remove(destroy);
                    Remove(destroy.target);
                }
            }
            Input.down.Clear();
            Input.up.Clear();
        }

        public static void Print(string who, string what)
        {
            if (!building)
            {
                output.WriteLine(Time.time.ToString("0.00", numbers) + " " + who + ": " + what);
            }
        }

        internal static void Show(GameObject gameObject, string what)
        {
            Print(gameObject.name, what);
        }

        // Sets what an object shows, and prints it when it changes.
        internal static void Change<T>(ref T shown, T value, GameObject gameObject, string what)
        {
            if (!Equals(shown, value))
            {
                shown = value;
                Show(gameObject, what);
            }
        }

        /// <summary>
        /// This stub builds the scene and sends Awake within the call, whereas Unity's LoadScene
        /// completes in the next frame. Awake here also goes to inactive objects, which Unity skips
        /// until they are activated.
        /// </summary>
        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("scene " + name + " is not registered");
                return;
            }
            int first = objects.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            Print(name, "scene loaded");
            foreach (GameObject gameObject in objects.GetRange(first, objects.Count - first))
            {
                Send(gameObject, "Awake");
            }
        }

        /// <summary>
        /// Only the original's own components are copied, shallowly and without children, so a
        /// field pointing at another part of the prefab still points at the prefab. Unity's
        /// Instantiate copies the whole hierarchy and remaps such references to the copy.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    Component clone = (Component)component.Copy();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            Show(copy, "spawned in " + parent.gameObject.name);
            Send(copy, "Awake");
            return copy;
        }

        internal static void Destroy(Object target, float delay)
        {
            destroys.Add((target, Time.time + delay));
        }

        /// <summary>
        /// Destroying a component only flags it here; it stays in its object's list, so
        /// GetComponent still returns it, whereas Unity removes it.
        /// </summary>
        static void Remove(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                Show(gameObject, "destroyed");
                objects.Remove(gameObject);
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                gameObject.transform.parent = null;
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
            }
        }

        internal static void Run(Component owner, IEnumerator steps)
        {
            Step(new Routine { owner = owner, steps = steps });
        }

        static void Step(Routine routine)
        {
            routines.Remove(routine);
            bool more = false;
            Catch(() => more = routine.steps.MoveNext());
            if (more)
            {
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.resume = Time.time + (wait == null ? 0f : wait.seconds);
                routines.Add(routine);
            }
        }

        // Calls the message on each script of the object.
        internal static void Send(GameObject gameObject, string message, params object[] arguments)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, arguments);
            }
        }

        // The engine's messages are found by name, private or protected, on the most derived class.
        static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                Catch(() => method.Invoke(behaviour, arguments));
            }
        }

        // An exception is printed and the frame goes on, as the engine's console does.
        static void Catch(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(cause.GetType().Name + ": " + cause.Message);
            }
        }

        // The components of this type on the active objects of the scenes.
        static List<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Any two overlapping live Collider2D boxes get trigger messages here, with no isTrigger
        /// flag or Rigidbody2D involved, whereas Unity needs a trigger collider and a Rigidbody2D
        /// in the pair.
        /// </summary>
        static void Triggers()
        {
            List<Collider2D> colliders = Live<Collider2D>();
            Vector3[] centres = colliders.Select(c => c.transform.position).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Math.Abs(centres[i].x - centres[j].x) * 2f < a.size.x + b.size.x && Math.Abs(centres[i].y - centres[j].y) * 2f < a.size.y + b.size.y)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Contact(a, b, "OnTriggerEnter2D");
                        }
                    }
                }
            }
            foreach (var (a, b) in touching)
            {
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed)
                {
                    Contact(a, b, "OnTriggerExit2D");
                }
            }
            touching = now;
        }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            Send(a.gameObject, message, b);
            Send(b.gameObject, message, a);
        }
    }
}
