// A stand-in for the UnityEngine engine, which is not on these machines: only the members that the
// game's scripts call, doing the work behind them, plus the frame loop that a host drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: the host calls Frame once a frame, with the frame's length in seconds.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static double now;

        internal class PendingInvoke
        {
            public MonoBehaviour behaviour;
            public string name;
            public double due;
            public float? interval;
        }

        /// <summary>
        /// Empties the scene, the timers, the input and the cursor, as loading a new scene does.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            now = 0;
            Input.mousePosition = new Vector3(0, 0, 0);
            Input.buttonsHeld.Clear();
            Input.keysDown.Clear();
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = All<MonoBehaviour>();

            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            SendMouseEvents();

            foreach (var behaviour in behaviours)
            {
                Send(behaviour, "Update");
            }

            now += deltaTime;

            foreach (var pending in invokes.ToList())
            {
                while (invokes.Contains(pending) && pending.due <= now)
                {
                    if (pending.interval == null)
                    {
                        invokes.Remove(pending);
                    }
                    else
                    {
                        pending.due += pending.interval.Value;
                    }

                    Send(pending.behaviour, pending.name);
                }
            }

            Input.keysDown.Clear();
        }

        /// <summary>
        /// Runs a script's code; as the engine does, an exception is printed and the game goes on.
        /// </summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Calls the method of that name with no parameters, private ones included, where the script has one.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string name)
        {
            var method = behaviour.GetType().GetMethod(name,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                Run(() => method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null));
            }
        }

        /// <summary>
        /// OnMouseEnter / OnMouseExit go to the scripts of an object whose BoxCollider2D the mouse's
        /// world point comes into / leaves.
        /// </summary>
        private static void SendMouseEvents()
        {
            var camera = Camera.main;
            if (camera == null)
            {
                return;
            }

            var point = camera.ScreenToWorldPoint(Input.mousePosition);
            foreach (var collider in All<BoxCollider2D>())
            {
                var centre = collider.transform.position;
                var over = Math.Abs(point.x - centre.x - collider.offset.x) <= collider.size.x / 2
                    && Math.Abs(point.y - centre.y - collider.offset.y) <= collider.size.y / 2;
                if (over != collider.mouseOver)
                {
                    collider.mouseOver = over;
                    foreach (var behaviour in collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        Send(behaviour, over ? "OnMouseEnter" : "OnMouseExit");
                    }
                }
            }
        }

        private static List<T> All<T>()
        {
            return objects.SelectMany(o => o.components).OfType<T>().ToList();
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Takes the asset's data from its file, for Resources.Load.
        /// </summary>
        internal virtual void Read(string file)
        {
        }
    }

    public class GameObject : Object
    {
        public string tag;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Schedule(methodName, time, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Schedule(methodName, time, repeatRate);
        }

        private void Schedule(string methodName, float time, float? interval)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { behaviour = this, name = methodName, due = Engine.now + time, interval = interval });
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Any(i => i.behaviour == this && i.name == methodName);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.behaviour == this && i.name == methodName);
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// The stand-in screen shows world units 1:1.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size;
        public Vector2 offset;
        internal bool mouseOver;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        /// <summary>
        /// The texture last set, for the host to show; null is the system cursor.
        /// </summary>
        public static Texture2D current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            current = texture;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        X,
        R,
        C,
        L
    }

    /// <summary>
    /// The host sets the input for each frame; a key counts as down for one frame only.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button)
        {
            return buttonsHeld.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads the asset at path, under the Resources folder beside the program, whatever its
        /// file's extension; null where there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var name = Path.GetFileName(path);
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }

            var asset = new T { name = name };
            asset.Read(file);
            return asset;
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
    }

    public record struct Vector2Int(int x, int y)
    {
        public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        /// <summary>
        /// The point t of the way from a to b, t clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public record struct Vector3Int(int x, int y, int z);
}
