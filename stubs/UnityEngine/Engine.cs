// Stand-in for the Unity engine: its values, input, time, storage, assets and scenes, with only
// the members that the game's scripts and its host call.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward { get { return new Vector3(0.0f, 0.0f, 1.0f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>
    /// A rotation, kept as Euler angles in degrees: the game turns about one axis only.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Random
    {
        private static System.Random s_random = new System.Random();

        /// <summary>
        /// Includes min and excludes max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return s_random.Next(min, max);
        }
    }

    public enum ScreenOrientation
    {
        LandscapeLeft
    }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public enum KeyCode
    {
        Space,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        Menu,
        Escape
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_heldBefore = new HashSet<KeyCode>();

        /// <summary>
        /// The host's: the keys held down in the coming frame.
        /// </summary>
        public static void SetKeys(IEnumerable<KeyCode> keys)
        {
            s_heldBefore = s_held;
            s_held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_held.Contains(key) && !s_heldBefore.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_held.Contains(key) && s_heldBefore.Contains(key);
        }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;

        /// <summary>
        /// The host's: the length of a frame in seconds.
        /// </summary>
        public static float frameTime = 1.0f / 60.0f;

        public static float deltaTime { get { return frameTime * timeScale; } }
    }

    /// <summary>
    /// Keeps its values in a file between launches: read on first use, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, int> s_values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            string[] pair = line.Split('=');
                            s_values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            s_values = new Dictionary<string, int>();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FileName, lines);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The host's: the assets it holds, by name.
        /// </summary>
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset;
        }
    }

    public class AsyncOperation
    {
    }

    /// <summary>
    /// Scenes are not written: loading one records it for the host to read.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The host's: the scene asked for last, by name or build index.
        /// </summary>
        public static string requestedLevel;

        public static void LoadLevel(string name)
        {
            requestedLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            requestedLevel = index.ToString();
            return new AsyncOperation();
        }
    }
}
