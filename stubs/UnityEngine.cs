// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): the members the game calls, a
// scene of live objects and, in Engine, the engine's frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null test: false for a missing or destroyed object.
        public static implicit operator bool (Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Components are shallow copies here, so their fields still point at the original's
        /// objects. Unity, unlike this stub, remaps references inside the copied hierarchy.
        /// </summary>
        public static Object Instantiate (Object original, Transform parent)
        {
            var source = (GameObject) original;
            var copy = new GameObject (source.name);
            foreach (var component in source.components)
            {
                copy.Add ((Component) component.MemberwiseClone ());
            }
            foreach (var child in source.transform.children.ToArray ())
            {
                Instantiate (child.gameObject, copy.transform);
            }
            copy.transform.parent = parent;
            return copy;
        }

        public static T Instantiate<T> (T original, Transform parent) where T : Object => (T) Instantiate ((Object) original, parent);

        /// <summary>
        /// Only a whole GameObject can be destroyed here, and at once. Unity also destroys single
        /// components, and it does so at the end of the frame.
        /// </summary>
        public static void Destroy (Object obj)
        {
            var gameObject = (GameObject) obj;
            foreach (var child in gameObject.transform.children.ToArray ())
            {
                Destroy (child.gameObject);
            }
            foreach (var component in gameObject.components)
            {
                (component as MonoBehaviour)?.Send ("OnDestroy");
                component.destroyed = true;
            }
            gameObject.destroyed = true;
            GameObject.scene.Remove (gameObject);
        }

        public static T[] FindObjectsOfType<T> () => GameObject.scene.SelectMany (g => g.components).OfType<T> ().ToArray ();

        // No scene is loaded here.
        public static void DontDestroyOnLoad (Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject> ();
        internal readonly List<Component> components = new List<Component> ();
        public Transform transform;

        public GameObject (string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add (this);
        }

        public T AddComponent<T> () where T : Component, new () => (T) Add (new T ());

        internal Component Add (Component component)
        {
            component.gameObject = this;
            components.Add (component);
            (component as MonoBehaviour)?.Send ("Awake");
            return component;
        }

        public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T> () => gameObject.GetComponent<T> ();
    }

    public class Transform : Component
    {
        public Transform parent;
        public IEnumerable<Transform> children => GameObject.scene.Select (g => g.transform).Where (t => t.parent == this);

        public Transform Find (string childName) => children.FirstOrDefault (c => c.gameObject.name == childName);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<IEnumerator> routines = new List<IEnumerator> ();

        // As in Unity, an exception in a message is logged and the frame goes on.
        internal void Send (string message)
        {
            try
            {
                GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log (e.InnerException);
            }
        }

        public void StartCoroutine (IEnumerator routine)
        {
            routines.Add (routine);
            Resume (routine);
        }

        internal void Resume (IEnumerator routine)
        {
            if (!(routine.Current is WaitForSeconds wait && wait.until > Engine.time + 0.0001f) && !routine.MoveNext ())
            {
                routines.Remove (routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds (float seconds)
        {
            until = Engine.time + seconds;
        }
    }

    // The engine's loop, for the start and the tests.
    public static class Engine
    {
        public static float time;

        public static void Frame (float seconds)
        {
            time += seconds;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour> ();
            foreach (var behaviour in behaviours.Where (b => b && !b.started))
            {
                behaviour.started = true;
                behaviour.Send ("Start");
            }
            foreach (var behaviour in behaviours.Where (b => b))
            {
                behaviour.Send ("Update");
            }
            foreach (var behaviour in behaviours.Where (b => b))
            {
                behaviour.routines.ToList ().ForEach (behaviour.Resume);
            }
        }

        public static void Clear ()
        {
            foreach (var gameObject in GameObject.scene.ToArray ())
            {
                Object.Destroy (gameObject);
            }
        }
    }

    // The Resources folder: prefabs under their names.
    public static class Resources
    {
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();

        public static Object Load (string path) => prefabs.GetValueOrDefault (path);
    }

    public record struct Vector2 (float x, float y)
    {
        public override string ToString () => $"({x}, {y})";
    }

    public record struct Rect (float height);

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Height comes from sizeDelta.y alone here; in Unity it also depends on the anchors and
        /// the parent's size.
        /// </summary>
        public Rect rect => new Rect (sizeDelta.y);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int> ();

        public void SetInteger (string name, int value) => integers[name] = value;
        public int GetInteger (string name) => integers.GetValueOrDefault (name);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    // Physics is not simulated.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public static class Debug
    {
        public static void Log (object message) => System.Console.WriteLine (message);
    }

    public static class Random
    {
        public static int Range (int minInclusive, int maxExclusive) => System.Random.Shared.Next (minInclusive, maxExclusive);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class InputField : Component
    {
        public string text = "";
    }
}
