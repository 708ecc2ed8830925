// Stand-in for the Unity engine: Debug (prints) and Application.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return PlayerPrefs.Folder; } }
        public static string dataPath { get { return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory); } }
    }
}
