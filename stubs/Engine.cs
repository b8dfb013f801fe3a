// Stand-in for the Unity engine's player loop and the phone it runs on: scenes, frames,
// coroutines, time, touch input, the screen, saved preferences and the log. The host (the example
// or a test) registers the scenes, runs the frames and hands in the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float wait;
            public int frame;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? sceneToLoad;
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int frame;

        /// <summary>Registers the code that builds a scene's objects, as a scene file would.</summary>
        public static void AddScene(int index, Action build)
        {
            scenes[index] = build;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject obj in objects)
                obj.destroyed = true;
            objects.Clear();
            routines.Clear();
            awoken.Clear();
            started.Clear();
            scenes[index]();
            Console.WriteLine("scene " + index + " loaded");
            Awake();
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                Call(behaviour, "OnLevelWasLoaded", index);
        }

        /// <summary>One frame of the given real length, scaled by Time.timeScale.</summary>
        public static void Frame(float seconds)
        {
            // Only Awake, Start, Update and coroutines run in a frame. Unity also runs
            // FixedUpdate, LateUpdate and OnEnable, and steps physics, none of which happens here.
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Awake();
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && started.Add(behaviour))
                    Call(behaviour, "Start", null);
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && started.Contains(behaviour))
                    Call(behaviour, "Update", null);
            foreach (Routine routine in routines.ToList())
            {
                // Unity stops the coroutines of an object that is turned off.
                if (!routine.owner.gameObject.activeInHierarchy)
                    routine.done = true;
                if (routine.done || routine.frame == frame || (routine.wait -= Time.deltaTime) > 0)
                    continue;
                Step(routine);
            }
            routines.RemoveAll(r => r.done);
            foreach (GameObject obj in doomed)
                Remove(obj);
            doomed.Clear();
            Input.Set(null, null);
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                LoadScene(index);
            }
        }

        /// <summary>The components of type T on active objects, in the order they were made.</summary>
        public static List<T> All<T>() where T : class => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Prints what a player would see: each active object that shows something.</summary>
        public static void Show()
        {
            foreach (GameObject obj in objects.Where(o => o.activeInHierarchy))
            {
                Text text = obj.GetComponent<Text>();
                TextMesh mesh = obj.GetComponent<TextMesh>();
                Image image = obj.GetComponent<Image>();
                Renderer renderer = obj.GetComponent<Renderer>();
                Light light = obj.GetComponent<Light>();
                Button button = obj.GetComponent<Button>();
                string line = obj.name;
                if (text != null && text.enabled)
                    line += " \"" + text.text + "\"";
                if (mesh != null)
                    line += " \"" + mesh.text + "\"";
                if (image != null && image.enabled)
                    line += " fill " + image.fillAmount.ToString("0.00");
                if (renderer != null && renderer.enabled)
                    line += " colour " + renderer.color;
                if (light != null && light.enabled)
                    line += " light " + light.color;
                if (line == obj.name)
                    continue;
                if (button != null)
                    line += button.interactable ? " [can press]" : " [can't press]";
                line += " at " + obj.transform.position;
                if (obj.transform.eulerAngles != Vector3.zero)
                    line += " turned " + obj.transform.eulerAngles;
                if (obj.transform.localScale != Vector3.one)
                    line += " scale " + obj.transform.localScale;
                Console.WriteLine(line.Replace("\n", " / "));
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            routine.done |= !routine.body.MoveNext();
            // Any yielded value other than WaitForSeconds waits one frame, including a nested
            // IEnumerator. Unity would wait for a nested coroutine to finish.
            routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
        }

        static void Awake()
        {
            // Unity calls Awake as soon as an object is created or a component is added. This stub
            // waits until the next Frame or scene load.
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                if (awoken.Add(behaviour))
                    Call(behaviour, "Awake", null);
        }

        static void Remove(GameObject gameObject)
        {
            // Unity calls OnDisable and OnDestroy on the behaviours it destroys; this stub calls
            // neither.
            foreach (GameObject gone in objects.Where(o => o == gameObject || IsBelow(o.transform, gameObject.transform)).ToList())
            {
                gone.destroyed = true;
                objects.Remove(gone);
            }
            gameObject.transform.parent = null;
        }

        static bool IsBelow(Transform child, Transform root) => child.parent != null && (child.parent == root || IsBelow(child.parent, root));
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static Touch? touch;
        static KeyCode? key;

        public static int touchCount => touch == null ? 0 : 1;

        /// <summary>
        /// The index is ignored because only one touch is ever held. Unity returns the touch at
        /// that index.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;

        public static bool GetKeyDown(KeyCode code) => key == code;

        /// <summary>Stand-in: the first touch and the key pressed during the next frame.</summary>
        public static void Set(Touch? firstTouch, KeyCode? pressed)
        {
            touch = firstTouch;
            key = pressed;
        }
    }

    /// <summary>A portrait phone.</summary>
    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, while Unity reports the device's actual resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }
    }

    /// <summary>Kept in memory for as long as the program runs.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object value) ? (int)value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object value) ? (string)value : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// With IncludeFields, System.Text.Json writes public properties as well as public fields,
        /// and Unity's JsonUtility skips properties. Unity also handles [SerializeField] private
        /// fields, which this does not.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}
