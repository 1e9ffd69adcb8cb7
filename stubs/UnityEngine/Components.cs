// Stand-in for the Unity engine: the built-in components, input, sound, cursor, prefs and the rest the game's scripts call.
// What a player would see or hear outside the scene is printed as one line: "sound: NAME", "cursor: NAME", "open: URL", "quit".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // Orthographic, size 5, on a 1920 x 1080 screen.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x / Screen.width - 0.5f) * 10f * Screen.width / Screen.height,
            transform.position.y + (p.y / Screen.height - 0.5f) * 10f,
            transform.position.z + p.z);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, which reports the actual window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static bool LeftButtonHeld;

        /// <summary>
        /// Returns whatever the host last stored, and 0 for a name never stored, unlike Unity,
        /// which throws for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => Axes.GetValueOrDefault(axisName);

        public static bool GetMouseButton(int button) => button == 0 && LeftButtonHeld;
    }

    public class AudioClip : Object
    {
        internal float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Sound runs by real time, so it goes on while the game is paused.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.realTime - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.realTime;
            Say(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) => Say(clip);

        public void Stop() => playing = false;

        static void Say(AudioClip clip)
        {
            if (clip != null)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2;
        }
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        internal readonly SortedSet<string> triggers = new SortedSet<string>();

        public string Triggers => string.Join(",", triggers);

        /// <summary>
        /// A trigger stays set until ResetTrigger here, whereas in Unity a transition that uses a
        /// trigger also clears it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);

        public void ResetTrigger(string name) => triggers.Remove(name);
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
        static Texture2D current;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            if (texture != current)
            {
                current = texture;
                Console.WriteLine("cursor: " + texture?.name);
            }
        }
    }

    public static class Application
    {
        public static bool HasQuit;

        public static void OpenURL(string url) => Console.WriteLine("open: " + url);

        public static void Quit()
        {
            HasQuit = true;
            Console.WriteLine("quit");
        }
    }

    // Kept in a file that the host names, so that high scores and volumes survive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void Load(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static int GetInt(string key) => values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;

        public static float GetFloat(string key) => values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;

        public static void Save()
        {
            if (file != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public static Object Load(string path) => Assets.GetValueOrDefault(path);
    }

    public static class LayerMask
    {
        public static string[] Names = { "Default" };

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Has no effect here, unlike Unity, where adding a script that carries this attribute also
        /// adds the required component.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The scene is built at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.SceneToLoad = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, 0, 1);
                if (value != current)
                {
                    current = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// A plain delegate called directly, whereas Unity's onClick is a UnityEvent invoked
        /// through Invoke.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
