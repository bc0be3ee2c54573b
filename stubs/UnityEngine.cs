// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call,
// plus GameObject(parent), AddComponent and BroadcastMessage for the host that builds the scene and runs its frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public bool activeSelf = true;
        private readonly List<Component> components = new List<Component>();
        private readonly List<GameObject> children = new List<GameObject>();

        public GameObject(GameObject parent = null)
        {
            if (parent != null) parent.children.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(children.Where(c => c.activeSelf).SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActive(bool value)
        {
            bool enable = value && !activeSelf;
            activeSelf = value;
            if (enable) BroadcastMessage("OnEnable");
        }

        // Calls the named method on every script of this object and its active children.
        public void BroadcastMessage(string methodName)
        {
            foreach (Component c in GetComponentsInChildren<Component>())
            {
                c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class MonoBehaviour : Component { }

    public class RectTransform { public Vector2 sizeDelta; }

    public record struct Color(float r, float g, float b, float a = 1f);

    public record struct Vector2(float x, float y);

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This stub returns the machine name, while Unity gives an identifier specific to the
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public enum SystemLanguage { English, Russian, Belarusian, Ukrainian, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    case "be": return SystemLanguage.Belarusian;
                    case "uk": return SystemLanguage.Ukrainian;
                    // Only four UI languages are mapped here, and every other one gives Unknown;
                    // Unity maps many more languages.
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    // Kept in a plain text file in the working directory, a "key<TAB>value" line each.
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";

        private static readonly Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            // The file is rewritten on every SetString, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            File.Delete(file);
        }
    }

    // Advanced by the host's frame loop.
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    // Set by the host for the frame in which mouse button 0 is released.
    public static class Input
    {
        public static bool mouseButtonUp;
        /// <summary>
        /// Only button 0 can report a release here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
    }
}
