// Stand-in for Unity's player services: Time, Input, Screen, Application, Debug, JsonUtility, the
// yield instructions and SceneManager. The host (example/, tests/) sets the input and the settings;
// the settings are environment variables named in README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; } = 1 / 60f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        internal static void Reset() { time = 0; }
        /// <summary>
        /// Each frame adds a fixed 1/60 s here, unlike Unity, where deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        internal static void BeginFrame() { deltaTime = 1 / 60f; time += deltaTime; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Return, Escape, Space }

    /// <summary>Input as the host gives it for the coming frame: touches, keys down, the mouse.</summary>
    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] mouseDown = new bool[3];

        public static int touchCount => current.Count;
        public static Touch[] touches => current.ToArray();
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host side: a touch that begins at this screen point (held until Release).</summary>
        public static void BeginTouch(float x, float y)
        {
            current.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
            mousePosition = new Vector3(x, y, 0);
        }
        /// <summary>Host side: lifts every touch; they read Ended for one frame.</summary>
        public static void Release()
        {
            for (int i = 0; i < current.Count; i++) current[i] = new Touch { position = current[i].position, phase = TouchPhase.Ended };
        }
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void PressMouse(int button = 0) => mouseDown[button] = true;

        internal static void Reset() { current.Clear(); keysDown.Clear(); Array.Clear(mouseDown, 0, 3); }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(mouseDown, 0, 3);
            current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < current.Count; i++)
                current[i] = new Touch { position = current[i].position, phase = TouchPhase.Stationary };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 that the host may overwrite, unlike Unity, where these are
        /// read-only and report the real window or display size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum SystemLanguage { English, Russian }

    /// <summary>Settings: GAME_DATA_DIR (persistentDataPath), GAME_LANGUAGE (systemLanguage).</summary>
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        /// <summary>Written to standard error when GAME_DEBUG is set.</summary>
        public static void Log(object message) => Write(message?.ToString());
        public static void LogError(object message) => Write("Error: " + message);
        static void Write(string line)
        {
            // Nothing is written unless GAME_DEBUG is set, unlike Unity, which always logs
            // messages to its console and log file.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DEBUG"))) Console.Error.WriteLine(line);
        }
    }

    /// <summary>Public fields only, as Unity writes them.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public properties that have a setter, unlike
        /// Unity's JsonUtility, which serializes fields only.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static AsyncOperation pending;

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        /// <summary>Progress climbs to 0.9 over about half a second; the scene comes up once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pending = new AsyncOperation { scene = sceneBuildIndex };
            return pending;
        }

        internal static void Advance()
        {
            AsyncOperation op = pending;
            if (op == null) return;
            op.progress = Math.Min(0.9f, op.progress + 0.03f);
            if (op.progress >= 0.9f - 1e-4f && op.allowSceneActivation)
            {
                op.progress = 1;
                op.isDone = true;
                pending = null;
                Engine.RequestScene(op.scene);
            }
        }
    }
}
