// Stand-in for Unity's Application, SystemInfo and Screen: a desktop player on this machine (screen fixed at 1920x1080).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        // Stand-in only: set by Quit(); the console player reads it to stop.
        public static bool QuitRequested;
        // Stand-in only: the last URL passed to OpenURL.
        public static string LastOpenedURL;

        // A real folder: env XQ_DATA_PATH, default ~/.local/share/XQuestARPG1; created on first use.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("XQ_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "XQuestARPG1");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string identifier => "com.Zenvodor.XQuestARPG1";
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        // From env XQ_LANGUAGE (a SystemLanguage name, e.g. French), else English.
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("XQ_LANGUAGE"), true, out SystemLanguage lang) ? lang : SystemLanguage.English;

        public static void Quit() => QuitRequested = true;

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            EngineLoop.Log("OpenURL: " + url);
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Russian = 30,
        Spanish = 34,
        Unknown = 42
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).ToLowerInvariant();

        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
