// Stand-in for UnityEngine's static services (engine not available here): Time, Debug, Input, Screen, Cursor, Application, PlayerPrefs, StackTraceUtility, Gizmos and GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

    /// <summary>Frame time; every value follows EngineHost.RunFrame.</summary>
    public static class Time {
        internal static double s_time;
        internal static double s_levelTime;
        internal static double s_realTime;
        private static float s_deltaTime;
        private static int s_frameCount;

        public static float deltaTime {
            get { return s_deltaTime; }
        }

        public static float time {
            get { return (float)s_time; }
        }

        public static float timeSinceLevelLoad {
            get { return (float)s_levelTime; }
        }

        public static float realtimeSinceStartup {
            get { return (float)s_realTime; }
        }

        public static int frameCount {
            get { return s_frameCount; }
        }

        internal static void Advance(float deltaTime) {
            s_frameCount++;
            s_deltaTime = deltaTime;
            s_time += deltaTime;
            s_levelTime += deltaTime;
            s_realTime += deltaTime;
        }

        internal static void Reset() {
            s_time = s_levelTime = s_realTime = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
        }
    }

    /// <summary>Console logging; Quiet silences Log and LogWarning (and the logged exceptions).</summary>
    public static class Debug {
        public static bool Quiet;

        public static void Log(object message) {
            if (!Quiet) {
                Console.WriteLine(message);
            }
        }

        public static void LogWarning(object message) {
            if (!Quiet) {
                Console.WriteLine("Warning: " + message);
            }
        }

        public static void LogError(object message) {
            Console.Error.WriteLine("Error: " + message);
        }

        /// <summary>Records the exception in EngineHost.Errors and logs it.</summary>
        public static void LogException(Exception exception) {
            EngineHost.ReportError(exception);
        }
    }

    /// <summary>Mouse and touch input, set by the host.</summary>
    public static class Input {
        private static readonly bool[] s_down = new bool[3];
        private static readonly int[] s_changeFrame = new int[3];

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount {
            get { return 0; }
        }

        public static bool GetMouseButton(int button) {
            return s_down[button];
        }

        /// <summary>True during the first frame run after the button went down.</summary>
        public static bool GetMouseButtonDown(int button) {
            return s_down[button] && s_changeFrame[button] == Time.frameCount;
        }

        /// <summary>True during the first frame run after the button went up.</summary>
        public static bool GetMouseButtonUp(int button) {
            return !s_down[button] && s_changeFrame[button] == Time.frameCount;
        }

        public static void SetMousePosition(Vector3 position) {
            mousePosition = position;
        }

        public static void SetMouseButton(int button, bool down) {
            if (s_down[button] == down) {
                return;
            }
            s_down[button] = down;
            s_changeFrame[button] = EngineHost.s_inFrame ? Time.frameCount : Time.frameCount + 1;
        }

        internal static void Reset() {
            Array.Clear(s_down, 0, s_down.Length);
            Array.Clear(s_changeFrame, 0, s_changeFrame.Length);
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Screen size in pixels (settable by the host).</summary>
    public static class Screen {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }

    /// <summary>Mouse cursor visibility.</summary>
    public static class Cursor {
        public static bool visible { get; set; } = true;
    }

    /// <summary>Application data folder and quit request.</summary>
    public static class Application {
        /// <summary>Set by Quit; the host reads it.</summary>
        public static bool QuitRequested;

        /// <summary>GAME_DATA_PATH when set, else a "Game" folder under the local application data; created if missing.</summary>
        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The application quits: PlayerPrefs are written, as the engine does, and the host stops.</summary>
        public static void Quit() {
            PlayerPrefs.Save();
            QuitRequested = true;
        }
    }

    /// <summary>Int preferences kept in a small file in persistentDataPath, loaded on first use, written by Save and at quit.</summary>
    public static class PlayerPrefs {
        private const string FileName = "playerprefs.txt";
        private static Dictionary<string, int> s_values;
        private static string s_loadedFrom;

        private static Dictionary<string, int> Values {
            get {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (s_values == null || s_loadedFrom != file) {
                    s_values = new Dictionary<string, int>();
                    s_loadedFrom = file;
                    if (File.Exists(file)) {
                        foreach (string line in File.ReadAllLines(file)) {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v)) {
                                s_values[line.Substring(0, eq)] = v;
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue) {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) {
            Values[key] = value;
        }

        public static void DeleteKey(string key) {
            Values.Remove(key);
        }

        /// <summary>Writes the values to the file.</summary>
        public static void Save() {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) {
                lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(s_loadedFrom, lines);
        }

        /// <summary>Drops the loaded values (unsaved changes are lost); the next use reloads the file.</summary>
        internal static void Forget() {
            s_values = null;
            s_loadedFrom = null;
        }
    }

    /// <summary>Stack trace of the caller.</summary>
    public static class StackTraceUtility {
        public static string ExtractStackTrace() {
            return Environment.StackTrace;
        }
    }

    /// <summary>Editor gizmos (nothing is drawn).</summary>
    public static class Gizmos {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) {
        }
    }

    /// <summary>Immediate-mode GUI: the labels drawn by this frame's OnGUI, for the host to show.</summary>
    public class GUI {
        public static readonly List<string> Labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) {
            Labels.Add(text);
        }
    }

    /// <summary>Text anchor of a GUIStyle.</summary>
    public enum TextAnchor {
        UpperLeft = 0
    }

    /// <summary>Look of a GUI element (plain data).</summary>
    public sealed class GUIStyle {
        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    /// <summary>Look of a GUI element in one state (plain data).</summary>
    public sealed class GUIStyleState {
        public Texture2D background { get; set; }

        public Color textColor { get; set; }
    }
}
