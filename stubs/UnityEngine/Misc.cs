// Stand-in for the rest of plain UnityEngine the scripts use: renderers, camera, canvas group,
// particles, audio (kept, not heard), animator parameters, textures, sprites, text assets,
// PlayerPrefs (saved to a file in the data folder), Application, Screen, Resources (assets the
// host registers), Debug, KeyCode and SystemLanguage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public bool enabled = true;

        /// <summary>
        /// A box at the transform's position: the drawn size times the world scale.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = Size;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }

        internal virtual Vector3 Size => Vector3.one;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override Vector3 Size => sprite != null ? sprite.bounds.size : Vector3.one;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The first enabled camera tagged "MainCamera", else the first enabled camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.Objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera == null || !camera.isActiveAndEnabled) continue;
                    if (go.tag == "MainCamera") return camera;
                    if (first == null) first = camera;
                }
                return first;
            }
        }

        /// <summary>
        /// Maps screen pixels to the world: the screen centre is the camera's position and the
        /// screen height is twice orthographicSize.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float x = (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
            float y = (position.y / Screen.height - 0.5f) * 2 * orthographicSize;
            return new Vector3(c.x + x, c.y + y, c.z + position.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<(string clip, float volume)> played = new List<(string, float)>();
        public float volume = 1;
        public bool mute;
        public bool loop;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// The sounds heard since the last call (clip name and volume), and forgets them.
        /// A muted source is not heard.
        /// </summary>
        public static List<(string clip, float volume)> TakePlayed()
        {
            List<(string, float)> list = new List<(string, float)>(played);
            played.Clear();
            return list;
        }

        static void Record(AudioClip clip, float volume, bool mute)
        {
            if (clip != null && !mute) played.Add((clip.name, volume));
        }

        public void Play()
        {
            isPlaying = true;
            Record(clip, volume, mute);
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Record(clip, volume * volumeScale, mute);
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public float defaultFloat;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The controller's parameters, which the host gives.
        /// </summary>
        public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        /// <summary>
        /// The values set: floats, bools, and true for a trigger set.
        /// </summary>
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;

        public AnimatorControllerParameter GetParameter(int index)
        {
            return parameters[index];
        }
    }

    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        /// <summary>
        /// The block's pixels row by row from its bottom row.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
        }

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Bounds bounds { get; private set; }

        /// <summary>
        /// A sprite of the given size in world units, with no texture.
        /// </summary>
        public static Sprite Create(string name, Vector2 size)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, size) };
        }

        /// <summary>
        /// A sprite showing the whole texture at 100 pixels a world unit.
        /// </summary>
        public static Sprite Create(string name, Texture2D texture)
        {
            return new Sprite { name = name, texture = texture, bounds = new Bounds(Vector3.zero, new Vector3(texture.width / 100f, texture.height / 100f, 0)) };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static Store store;
        static string loadedFrom;

        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// The saved values of the current data folder, read on first use there.
        /// </summary>
        static Store Data
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (store == null || loadedFrom != folder)
                {
                    string path = Path.Combine(folder, FileName);
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    loadedFrom = folder;
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || store.Floats.ContainsKey(key) || store.Strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Remove(key);
            store.Ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            store.Floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            store.Strings[key] = value;
            Save();
        }

        static void Remove(string key)
        {
            Data.Ints.Remove(key);
            store.Floats.Remove(key);
            store.Strings.Remove(key);
        }

        public static void DeleteAll()
        {
            Data.Ints.Clear();
            store.Floats.Clear();
            store.Strings.Clear();
            Save();
        }

        public static void Save()
        {
            Store data = Data;
            File.WriteAllText(Path.Combine(loadedFrom, FileName), JsonSerializer.Serialize(data));
        }
    }

    public static class Application
    {
        /// <summary>
        /// The data folder, which the host sets.
        /// </summary>
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
        /// <summary>
        /// Set when the game asked to quit.
        /// </summary>
        public static bool QuitRequested;

        public static void Quit()
        {
            QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Where the messages go; standard error unless the host or a test changes it.
        /// </summary>
        public static TextWriter Out = Console.Error;

        public static void Log(object message) => Out.WriteLine(message);
        public static void LogWarning(object message) => Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Out.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Italian,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }
}
