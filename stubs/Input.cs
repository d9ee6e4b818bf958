// Stand-in for Unity's input, screen, camera and saved settings (UnityEngine): KeyCode, Input, Screen, Camera, PlayerPrefs.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    // The host sets the mouse and keys between frames; Engine.Frame calls EndFrame after each frame.
    public static class Input
    {
        static bool held, wasHeld;
        static Vector2 position;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => position;
        /// <summary>
        /// Only button 0 is tracked, so other buttons always give false here; Unity also reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Host-facing.
        public static void SetMouse(bool isHeld, Vector2 screenPosition) { held = isHeld; position = screenPosition; }
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void EndFrame() { wasHeld = held; keysDown.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable here; Unity's Screen.width and height are read-only
        /// and follow the real window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    // An orthographic camera centred on its transform.position.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Live<Camera>())
                    if (c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize,
                               c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((w.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                               w.z - c.z);
        }
    }

    // Kept in a JSON file at PlayerPrefs.Path; Save writes it.
    public static class PlayerPrefs
    {
        class Data { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static readonly System.Text.Json.JsonSerializerOptions json = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
        static string path;
        static Data data;

        public static string Path
        {
            get
            {
                if (path == null)
                    Path = System.Environment.GetEnvironmentVariable("ARCHERY_PREFS") ?? System.IO.Path.Combine(
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ArcheryGame", "prefs.json");
                return path;
            }
            // Setting the path reloads from that file and drops values set but not saved; Unity
            // has no such path, and writes its prefs on quit as well as on Save.
            set
            {
                path = value;
                data = System.IO.File.Exists(path) ? System.Text.Json.JsonSerializer.Deserialize<Data>(System.IO.File.ReadAllText(path), json) : new Data();
            }
        }

        static Data D { get { if (data == null) _ = Path; return data; } }

        public static int GetInt(string key, int defaultValue = 0) => D.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => D.ints[key] = value;
        public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => D.strings[key] = value;
        public static bool HasKey(string key) => D.ints.ContainsKey(key) || D.strings.ContainsKey(key);

        public static void Save()
        {
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllText(Path, System.Text.Json.JsonSerializer.Serialize(D, json));
        }
    }
}
