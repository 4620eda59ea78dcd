// Part of the Unity stand-in: Application, Debug (console + log callbacks), PlayerPrefs (a file under the data path), SystemInfo, Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    [Flags] public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_Root;
        // ZENTEDEX_DATA_PATH, else ./UserData; created on first use
        static string Root
        {
            get
            {
                if (s_Root == null)
                {
                    string p = Environment.GetEnvironmentVariable("ZENTEDEX_DATA_PATH");
                    s_Root = Path.GetFullPath(string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "UserData") : p);
                    Directory.CreateDirectory(s_Root);
                }
                return s_Root;
            }
        }
        static string Sub(string name) { string p = Path.Combine(Root, name); Directory.CreateDirectory(p); return p; }

        public static string persistentDataPath { get { return Root; } }
        public static string dataPath { get { return Sub("Data"); } }
        public static string temporaryCachePath { get { return Sub("Cache"); } }
        public static string streamingAssetsPath { get { return Sub("StreamingAssets"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always LinuxPlayer, whatever the host; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        static LogCallback s_Legacy, s_LegacyThreaded;
        public static void RegisterLogCallback(LogCallback handler) { s_Legacy = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_LegacyThreaded = handler; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == Engine.s_MainThread)
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
                s_Legacy?.Invoke(condition, stackTrace, type);
            }
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            s_LegacyThreaded?.Invoke(condition, stackTrace, type);
        }

        public static void Quit() { Engine.s_QuitRequested = true; }
        /// <summary>
        /// Only logs the address; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Writes no file; Unity saves a PNG of the screen under the given name.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
        public static void CaptureScreenshot(string filename, int superSize) { }
        public static bool HasProLicense() { return false; }
        public static bool HasUserAuthorization(UserAuthorization mode) { return false; }
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { isDone = true }; }

        public static string loadedLevelName { get { return Engine.s_ActiveScene; } }
    }

    public static class Debug
    {
        [ThreadStatic] static bool s_InCallback;
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, string message, string stackTrace)
        {
            Console.Error.WriteLine(type == LogType.Exception ? stackTrace : type == LogType.Log ? message : type + ": " + message);
            if (s_InCallback) return;
            s_InCallback = true;
            try { Application.RaiseLog(message, stackTrace ?? Environment.StackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("Exception in a log callback: " + e); }
            finally { s_InCallback = false; }
        }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString()); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message), null); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static readonly object s_Lock = new object();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                    {
                        try { s_Values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? s_Values; }
                        catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + FilePath + ": " + e.Message); }
                    }
                }
                return s_Values;
            }
        }

        /// <summary>
        /// Every change writes the whole file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, object value) { lock (s_Lock) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); } }
        static bool TryGet(string key, JsonValueKind kind, out JsonElement e) { lock (s_Lock) return Values.TryGetValue(key, out e) && e.ValueKind == kind; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return TryGet(key, JsonValueKind.Number, out JsonElement e) && e.TryGetInt32(out int v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return TryGet(key, JsonValueKind.String, out JsonElement e) ? e.GetString() : defaultValue; }
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) { if (Values.Remove(key)) Save(); } }
        public static void Save() { lock (s_Lock) File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName + Environment.UserName;
                return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
        public static string deviceName { get { return Environment.MachineName; } }
    }


    // the game's base screen, portrait (CameraCtrl's baseScreenSize)
    public static class Screen
    {
        /// <summary>
        /// Fixed values; Unity reports the current window or display size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
