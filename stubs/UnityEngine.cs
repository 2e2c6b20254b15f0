// Stand-in for the Unity engine: the members the game calls, and a frame loop that does the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3 { x = a.x + (b.x - a.x) * t, y = a.y + (b.y - a.y) * t, z = a.z + (b.z - a.z) * t };
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        /// <summary>
        /// Blends each component without normalizing, unlike Unity, whose Quaternion.Lerp
        /// normalizes the result.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Quaternion { x = a.x + (b.x - a.x) * t, y = a.y + (b.y - a.y) * t, z = a.z + (b.z - a.z) * t, w = a.w + (b.w - a.w) * t };
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static int loadedLevel;
        public static Action<int> buildScene;

        /// <summary>
        /// Clears and rebuilds the scene before returning, whereas Unity loads the scene only in
        /// the next frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            GameObject.scene.Clear();
            MonoBehaviour.routines.Clear();
            loadedLevel = index;
            buildScene(index);
        }

        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine(url);

        public static void RunFrame(float length)
        {
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            var due = MonoBehaviour.routines.ToList();
            foreach (var b in GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
                b.Call("Update");
            }
            foreach (var r in due.Where(r => r.due <= Time.time))
            {
                r.Step();
            }
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class Material
    {
        public string name;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class GameObject
    {
        public static List<GameObject> scene = new List<GameObject>();
        public List<Component> components = new List<Component>();
        public string name, tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Checks only the object's own flag, so a child of a hidden parent is still found; Unity
        /// returns only objects active in the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>
        /// A name that no behaviour defines is silently skipped, unlike Unity's default, which logs
        /// an error when a message has no receiver.
        /// </summary>
        public void SendMessage(string name, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(name, value));
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
    }

    public class Animator : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal static List<Routine> routines = new List<Routine>();
        internal bool started;

        internal class Routine
        {
            public float due;
            public IEnumerator body;

            public void Step()
            {
                if (body.MoveNext())
                {
                    due = Time.time + (body.Current is WaitForSeconds w ? w.seconds : 0);
                }
                else
                {
                    routines.Remove(this);
                }
            }
        }

        internal void Call(string method, object value = null) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, value == null ? null : new[] { value });

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            r.Step();
        }

        public void Invoke(string method, float time)
        {
            routines.Add(new Routine { due = Time.time + time, body = Later(method) });
        }

        IEnumerator Later(string method)
        {
            Call(method);
            yield break;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        /// <summary>
        /// Starts false here, while a Unity Button starts interactable.
        /// </summary>
        public bool interactable;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
