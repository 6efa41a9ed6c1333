// Stand-in for the game engine (not the engine): time, input, logging, application and scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public static class Time {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1;

        internal static void advance(float dt) {
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void reset() { time = deltaTime = unscaledTime = 0; timeScale = 1; }
    }

    public enum KeyCode { None, Space }

    /// <summary>The host sets which buttons, keys and axes are held before each frame.</summary>
    public static class Input {
        static Dictionary<string, float> axes = new Dictionary<string, float>(), last = new Dictionary<string, float>();
        public static string[] joystickNames = new string[0];

        public static void set(string name, float value) { if (value == 0) axes.Remove(name); else axes[name] = value; }
        public static void releaseAll() { axes.Clear(); }
        internal static void endFrame() { last = new Dictionary<string, float>(axes); }
        internal static void reset() { axes.Clear(); last.Clear(); joystickNames = new string[0]; }

        static float get(Dictionary<string, float> d, string name) => d.TryGetValue(name, out var v) ? v : 0;
        public static bool GetButton(string name) => get(axes, name) != 0;
        public static bool GetButtonDown(string name) => get(axes, name) != 0 && get(last, name) == 0;
        /// <summary>
        /// GetAxis returns the host's value unchanged in this stub, the same as GetAxisRaw. Unity
        /// instead smooths keyboard axes toward the pressed value over several frames.
        /// </summary>
        public static float GetAxis(string name) => get(axes, name);
        public static float GetAxisRaw(string name) => get(axes, name);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool anyKeyDown { get { foreach (var k in axes.Keys) if (get(last, k) == 0) return true; return false; } }
        public static string[] GetJoystickNames() => joystickNames;
    }

    public static class Debug {
        public static void Log(object message) => Host.write(message?.ToString());
        public static void LogWarning(object message) => Host.write("Warning: " + message);
        public static void LogError(object message) => Host.write("Error: " + message);
        public static void LogException(Exception e) => Host.write("Exception: " + e);
    }

    public enum SystemLanguage { English, Portuguese, Spanish }

    public static class Application {
        /// <summary>The output folder of the running program.</summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// persistentDataPath is the program's output folder in this stub. Unity instead gives a
        /// separate per-user data folder.
        /// </summary>
        public static string persistentDataPath => dataPath;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string loadedLevelName => Host.sceneName;
        public static void Quit() { Host.write("[quit]"); Host.quit = true; }

        /// <summary>No renderer here: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string path) {
            var tex = new Texture2D(Screen.width, Screen.height);
            File.WriteAllBytes(path, tex.EncodeToPNG());
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Loads at the end of the frame: the host's builder for that name makes the scene.</summary>
        public static void LoadScene(string name) => Host.requestScene(name);
    }
}
