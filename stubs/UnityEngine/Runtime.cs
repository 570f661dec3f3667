// Stand-in for Unity's Time, Debug, Application and the SerializeField/Tooltip attributes (UnityEngine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    // Fixed-step game time, advanced by PlayerHost.Step.
    public static class Time
    {
        internal static double s_Time;
        public static float time => (float)s_Time;
        public static float deltaTime => PlayerHost.FrameTime;
        public static float fixedDeltaTime => PlayerHost.FrameTime;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void LogError(object message) => PlayerHost.Log("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string version => "1.0.0";
        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(PlayerHost.PersistentDataPath); return PlayerHost.PersistentDataPath; }
        }

        public static void OpenURL(string url) => PlayerHost.Log("Application.OpenURL " + url);

        public static void Quit()
        {
            PlayerHost.Log("Application.Quit");
            PlayerHost.QuitRequested = true;
        }
    }
}
