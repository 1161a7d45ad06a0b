// Stand-in for the Unity engine, not the engine: the components, services and scene loading that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Camera : Component { }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;

        internal override string Describe()
        {
            return "alpha " + alpha;
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true once Play is called; in Unity it turns false again when the
            // clip ends or Stop is called.
            isPlaying = true;
        }

        internal override string Describe()
        {
            return isPlaying ? "playing, volume " + volume : null;
        }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        private Dictionary<string, Color> block = new Dictionary<string, Color>();

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.colors = new Dictionary<string, Color>(block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new Dictionary<string, Color>(properties.colors);
        }

        internal override string Describe()
        {
            return "sprite " + color + string.Concat(block.Select(p => " " + p.Key + " " + p.Value));
        }
    }

    // Keeps its bools; a bool set true can raise an event, a method sent to this object after a delay, as a clip's
    // animation event does.
    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<(string parameter, string method, float delay)> events = new List<(string, string, float)>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (!value) return;
            foreach (var e in events.Where(e => e.parameter == name))
            {
                Host.After(e.delay, this, () => gameObject.SendMessage(e.method));
            }
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        internal override string Describe()
        {
            string on = string.Join(" ", bools.Where(p => p.Value).Select(p => p.Key));
            return on.Length == 0 ? null : "animating " + on;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine { }

    public class AsyncOperation
    {
        internal string scene;
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only two keys exist here, unlike Unity's full key list.
        /// </summary>
        Escape, R
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    // Overlay canvas: screen points are world points.
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    // Kept in the file that PLAYERPREFS_FILE names (playerprefs.txt by default), a line "key<TAB>value" each.
    public static class PlayerPrefs
    {
        private static string file;
        private static Dictionary<string, string> values;

        internal static void Use(string path)
        {
            file = path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
            values = File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Use(null);
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int n) ? n : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        /// <summary>
        /// The file is written only here; Unity also saves the prefs when the application quits,
        /// which this stub never does.
        /// </summary>
        public static void Save()
        {
            Dictionary<string, string> saved = Values;
            File.WriteAllLines(file, saved.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        // The scene is swapped in at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // The mode argument is ignored, so Additive replaces the scene just as Single does; in
            // Unity, Additive adds the scene to those already loaded.
            Host.pendingLoad = new AsyncOperation { scene = sceneName };
            return Host.pendingLoad;
        }
    }
}
