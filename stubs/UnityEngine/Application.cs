// Stand-in for the Unity engine's Application: paths, platform (a desktop player), quit flag and log callbacks.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback s_LogCallback;

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                if (OperatingSystem.IsMacOS())
                {
                    return RuntimePlatform.OSXPlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // The language of the user's culture (English when it is none the game knows).
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any language but these five gives English here, while Unity reports the matching
                // SystemLanguage value, such as French, for each language it knows.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "ko": return SystemLanguage.Korean;
                    case "th": return SystemLanguage.Thai;
                    case "vi": return SystemLanguage.Vietnamese;
                    case "id": return SystemLanguage.Indonesian;
                    default: return SystemLanguage.English;
                }
            }
        }

        // The folder the game keeps its saves in: GAME_DATA_PATH when set, else a folder under the user's local app data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(local))
                    {
                        local = Path.GetTempPath();
                    }
                    path = Path.Combine(local, "GameData");
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        // The game's own data folder: "Assets" under the current directory.
        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/'); }
        }

        public static void Quit()
        {
            // Only sets EngineHost.QuitRequested here, while Unity's Quit shuts the player down.
            EngineHost.QuitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_LogCallback = handler;
        }

        /// <summary>
        /// Does nothing here, while Unity calls the named JavaScript function of the page that
        /// hosts a web build.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
        }

        internal static void ResetState()
        {
            s_LogCallback = null;
        }

        internal static void SendLog(LogType type, string condition, string stackTrace)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            if (type == LogType.Exception && stackTrace.Length > 0)
            {
                Console.WriteLine(stackTrace);
            }
            LogCallback callback = s_LogCallback;
            if (callback != null)
            {
                callback(condition, stackTrace, type);
            }
        }
    }
}
