// Stand-in of Unity's platform services: Debug, Application, SystemInfo, Screen, Input fed by the host,
// PlayerPrefs (kept in the file named by the PLAYER_PREFS setting, in memory when unset), Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        private static void Write(string line) { Lines.Add(line); Output?.Invoke(line); }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); Engine.Errors.Add(message?.ToString()); }
        public static void LogException(Exception e) { Write("Exception: " + e); Engine.Errors.Add(e.ToString()); }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        public static string version = Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0";
        public static int targetFrameRate = -1;
        public static bool isQuitting { get; private set; }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static SystemLanguage systemLanguage =
            Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        /// <summary>
        /// The URL is only recorded and logged; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only the flag is set and play goes on; Unity ends the player.
        /// </summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        internal static void Reset() { isQuitting = false; OpenedUrls.Clear(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-" + Environment.MachineName;
    }

    public static class Handheld
    {
        public static int VibrateCount { get; private set; }
        /// <summary>
        /// Only a counter goes up; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { VibrateCount++; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, while Unity reports the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, LeftArrow = 276, RightArrow = 275, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // Keys and touches the host feeds; each holds for the frame it is fed in.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();
        private static bool mouseDown, mouseUp, mouseHeld;
        public static Vector3 mousePosition;

        public static void Feed(KeyCode key, bool pressed)
        {
            if (pressed) { held.Add(key); down.Add(key); }
            else { held.Remove(key); up.Add(key); }
        }
        // As with simulateMouseWithTouches, the first finger also moves, presses and lifts the mouse.
        public static void FeedTouch(Vector2 position, TouchPhase phase, int fingerId = 0)
        {
            touches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
            if (fingerId != 0) return;
            if (phase == TouchPhase.Began || phase == TouchPhase.Ended || phase == TouchPhase.Canceled) FeedMouse(position, phase == TouchPhase.Began);
            else mousePosition = position;
        }
        public static void FeedMouse(Vector2 position, bool pressed)
        {
            mousePosition = position;
            if (pressed) { mouseDown = true; mouseHeld = true; } else { mouseUp = true; mouseHeld = false; }
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 is ever pressed here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void EndFrame() { down.Clear(); up.Clear(); touches.Clear(); mouseDown = false; mouseUp = false; }
        internal static void Reset() { EndFrame(); held.Clear(); mouseHeld = false; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> store;
        private static string File { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS"); } }

        private static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store != null) return store;
                string file = File;
                store = !string.IsNullOrEmpty(file) && System.IO.File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(file))
                    : new Dictionary<string, JsonElement>();
                return store;
            }
        }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteAll() { Store.Clear(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static void SetInt(string key, int value) { Store[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Store[key] = JsonSerializer.SerializeToElement(value ?? ""); }
        /// <summary>
        /// With PLAYER_PREFS unset nothing is written, and nothing saves on quit; Unity stores
        /// prefs on the device.
        /// </summary>
        public static void Save()
        {
            string file = File;
            if (!string.IsNullOrEmpty(file)) System.IO.File.WriteAllText(file, JsonSerializer.Serialize(Store));
        }
        internal static void Reset() { store = null; }
    }
}
