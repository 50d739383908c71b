// Stand-in for UnityEngine.Application, Screen, SystemInfo and the enums RuntimePlatform,
// NetworkReachability and SystemLanguage. The device is an Android phone, 1080x1920.
// internetReachability: NotReachable unless the env setting GAME_SERVER is set.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public static string persistentDataPath => EngineLoop.DataPath;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static NetworkReachability internetReachability =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER"))
                ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string version => "1.0";
        public static void OpenURL(string url) { EngineLoop.Out.WriteLine("OpenURL " + url); EngineLoop.Out.Flush(); }
        /// <summary>Sets EngineLoop.QuitRequested; the Player ends the run.</summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn Phone";
        public static string deviceName => "stand-in";
        public static string operatingSystem => "Android OS 10 / API-29";
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
    }
}
