// Stand-in for the Unity engine, not Unity itself: the objects, components and frame loop that the game's
// scripts use, kept plain, and the Engine class through which the host program (example/) plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject original works here and the rotation argument is ignored, unlike
        /// Unity, which also clones a component original and applies the rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)", false) { tag = source.tag };
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            foreach (var component in source.components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            Engine.Enter(copy);
            return copy as T;
        }

        /// <summary>
        /// Only GameObjects can be destroyed here, and children stay in play, unlike Unity, which
        /// also destroys components and takes a destroyed object's children with it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, Time.time + t);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inPlay)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            if (inPlay)
            {
                Engine.Enter(this);
            }
        }

        public GameObject gameObject => this;

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (Engine.scene.Contains(this))
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Position here is the parent's position plus the local one, with no rotation or scale,
        /// unlike Unity, which rotates and scales the local position by the parent's transform.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform = value;
                position = world;
            }
        }

        public int childCount => Engine.scene.Count(g => g.transform.parentTransform == this);
    }

    public class Camera : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode
    {
        Escape, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        internal static KeyCode[] held = { }, pressed = { };

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>
        /// Any axis name other than Horizontal reads the vertical arrows, unlike Unity, which
        /// throws for an axis the input settings do not define.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow) : Axis(KeyCode.DownArrow, KeyCode.UpArrow);

        private static float Axis(KeyCode negative, KeyCode positive) =>
            (held.Contains(positive) ? 1f : 0f) - (held.Contains(negative) ? 1f : 0f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 0.02 s, unlike Unity, where deltaTime in Update is the real frame time; here
        /// FixedUpdate and Update each run once per frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // Both ends can come out.
        public static float Range(float min, float max) => min + (max - min) * generator.Next(16777217) / 16777216f;

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag the host reads, unlike Unity, which ends the player application.
        /// </summary>
        public static void Quit() => Engine.quitting = true;
    }

    /// <summary>
    /// The engine's side that the host drives: the objects in play, the frame loop and the scene loads.
    /// </summary>
    public static class Engine
    {
        // Time.time within this of a due time counts as reached, so float sums of 0.02 meet whole seconds.
        private const float Tolerance = 0.0001f;

        public static readonly List<GameObject> scene = new List<GameObject>();
        public static string sceneName;
        public static bool quitting;
        internal static string pendingScene;
        private static string[] buildSettings;
        private static Action<string> buildScene;
        private static int frame;
        private static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        private static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        /// <summary>Starts the program: clears what is in play and loads the first scene of the build settings.</summary>
        public static void Boot(string[] scenes, Action<string> build)
        {
            foreach (var go in scene.ToArray())
            {
                Remove(go);
            }
            buildSettings = scenes;
            buildScene = build;
            frame = 0;
            Time.time = 0f;
            quitting = false;
            pendingScene = null;
            Physics2D.contacts.Clear();
            Load(scenes[0]);
        }

        /// <summary>A prefab: an object the host makes that stays out of play until instantiated.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Holds the keys down for that many frames; a key is pressed on the first of them.</summary>
        public static void Hold(KeyCode[] keys, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Input.held = keys;
                Input.pressed = i == 0 ? keys : new KeyCode[0];
                Frame();
            }
            Input.held = Input.pressed = new KeyCode[0];
        }

        private static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            foreach (var routine in routines.ToArray())
            {
                if (frame >= routine.frame && Time.time + Tolerance >= routine.time)
                {
                    Resume(routine);
                }
            }
            Broadcast("LateUpdate");
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
            }
            foreach (var due in doomed.ToArray())
            {
                if (due.Value <= Time.time + Tolerance)
                {
                    Remove(due.Key);
                }
            }
        }

        private static void Load(string name)
        {
            if (!buildSettings.Contains(name))
            {
                Debug.Log("Scene '" + name + "' can't be loaded: it is not in the build settings");
                return;
            }
            foreach (var go in scene.Where(g => !g.persistent).ToArray())
            {
                Remove(go);
            }
            sceneName = name;
            buildScene(name);
        }

        internal static void Enter(GameObject go)
        {
            scene.Add(go);
            foreach (var component in go.components.ToArray())
            {
                Send(component, "Awake");
            }
        }

        // A later call does not put off a destruction already scheduled.
        internal static void Destroy(GameObject go, float due)
        {
            if (!doomed.TryGetValue(go, out var scheduled) || due < scheduled)
            {
                doomed[go] = due;
            }
        }

        private static void Remove(GameObject go)
        {
            scene.Remove(go);
            doomed.Remove(go);
            routines.RemoveAll(r => r.owner.gameObject == go);
        }

        // Runs a coroutine to its next yield: null resumes it next frame, WaitForSeconds once that much time has passed.
        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                routine.frame = frame + 1;
                routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                routines.Add(routine);
            }
        }

        private static MonoBehaviour[] Behaviours() =>
            scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        private static void Broadcast(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, message);
            }
        }

        // The scripts' messages are private: they are called by name.
        internal static void Send(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, arg);
            }
        }
    }
}
