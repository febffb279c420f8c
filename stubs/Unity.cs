// Stand-in for the rest of the Unity engine that the scripts call: vectors, colours, the camera,
// renderers, input fed by the loop's owner, PlayerPrefs kept in a file, resources, logging and the
// inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        // Near-equality, as Unity's: closer than 1e-5.
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = target - current;
            float length = distance.magnitude;
            return length <= maxDistanceDelta || length == 0 ? target : current + distance / length * maxDistanceDelta;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color gamma { get { return new Color(Gamma(r), Gamma(g), Gamma(b), a); } }

        static float Gamma(float value)
        {
            return (float)Math.Pow(value, 1 / 2.2);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;

        /// <summary>
        /// Takes the first enabled camera on an active object; Unity's Camera.main returns the
        /// enabled camera tagged MainCamera, and no tag is checked here.
        /// </summary>
        public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy); } }
    }

    public class TextMesh : Component
    {
        public string text;
        public float characterSize = 1;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset read from Resources/PATH.txt beside the program, or null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the program's own folder, one "key TAB value" a line, so they last
    /// from run to run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Ints are stored as text beside strings, so reading a key set by SetString throws
            // here if its text is not a number, where Unity's GetInt gives the default.
            return int.Parse(GetString(key, defaultValue.ToString()));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            // Writes the whole file on every set, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D
    }

    /// <summary>
    /// Fed by the loop's owner: Hold holds one key, SetPointer puts the pointer down at a screen point
    /// or, with null, lifts it. Each frame reads them once.
    /// </summary>
    public static class Input
    {
        static KeyCode? heldKey;
        static Vector3? pointer;
        static bool down, wasDown;
        static Vector3 position;

        public static Vector3 mousePosition { get { return position; } }

        public static bool GetKey(KeyCode key) { return heldKey == key; }
        /// <summary>
        /// The button argument is ignored, so every button reads as the one pointer; Unity tracks
        /// each button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down && !wasDown; }
        public static bool GetMouseButton(int button) { return down; }
        public static bool GetMouseButtonUp(int button) { return wasDown && !down; }

        public static void Hold(KeyCode? key)
        {
            heldKey = key;
        }

        public static void SetPointer(Vector3? point)
        {
            pointer = point;
        }

        internal static void NextFrame()
        {
            wasDown = down;
            down = pointer != null;
            if (down)
                position = pointer.Value;
        }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Ignores the type; Unity adds the required component when the script is attached.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
