// Stand-in for the Unity engine: only the members that the game's scripts call. The player loop and
// the printing of what a player would see or hear are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// No OnEnable, OnDisable or first-activation Awake is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Show(this, value ? "shown" : "hidden");
            }
        }

        /// <summary>
        /// A method name that no script on the object has is ignored here, whereas Unity's default
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        /// <summary>
        /// Setting the parent keeps localPosition, so the world position moves with the new parent;
        /// Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        /// <summary>
        /// Parents add only their offset here, whereas Unity also applies their rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/60 s by Engine.Reset, whereas Unity's value varies with each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 here and at each Engine.Reset, so every run draws the same numbers, unlike
        /// Unity.
        /// </summary>
        internal static System.Random generator = new System.Random(1);

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("Console", message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Print("Console", "error: " + message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        A, D, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Return
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, (string method, float delay)> events = new Dictionary<string, (string, float)>();

        // For the host: the clip that the trigger starts calls this method on the object's scripts
        // after that delay, as an animation event does.
        public void AddEvent(string trigger, string method, float delay)
        {
            events[trigger] = (method, delay);
        }

        public void SetTrigger(string name)
        {
            Engine.Show(gameObject, "trigger " + name);
            if (events.TryGetValue(name, out var clipEvent))
            {
                Engine.Run(this, AnimationEvent(clipEvent.method, clipEvent.delay));
            }
        }

        public void ResetTrigger(string name)
        {
            // Nothing is queued here: each trigger takes effect, and is shown, when it is set.
        }

        public bool GetBool(string name)
        {
            bools.TryGetValue(name, out bool value);
            return value;
        }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value)
            {
                bools[name] = value;
                Engine.Show(gameObject, name + " " + value);
            }
        }

        IEnumerator AnimationEvent(string method, float delay)
        {
            yield return new WaitForSeconds(delay);
            gameObject.SendMessage(method);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set { Engine.Change(ref shown, value, gameObject, "sprite " + value?.name); }
        }
    }

    public class AudioSource : Component
    {
        bool playing;

        public void Play()
        {
            playing = true;
            Engine.Show(gameObject, "plays");
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                Engine.Show(gameObject, "stops");
            }
        }
    }

    public class Collider2D : Component
    {
        // The box, centred on the object, that the host sets.
        public Vector3 size = new Vector3(1f, 1f, 0f);
    }

    public enum FontStyle
    {
        Normal, Bold
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string property, float value)
        {
            if (!floats.TryGetValue(property, out float old) || Math.Floor(old) != Math.Floor(value))
            {
                Engine.Print(name, property + " " + Math.Floor(value));
            }
            floats[property] = value;
        }
    }

    public static class RenderSettings
    {
        internal static Material shownSkybox;

        public static Material skybox
        {
            get { return shownSkybox; }
            set
            {
                if (shownSkybox != value)
                {
                    shownSkybox = value;
                    Engine.Print("RenderSettings", "skybox " + value?.name);
                }
            }
        }
    }
}
