// Stand-in for the Unity engine (not Unity): the application, input, time, screen, log and the Java
// bridge, with only the members that the game calls. There is no Java side: each call is printed.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum KeyCode { Escape }

    public static class Application
    {
        /// <summary>The desktop, unless a test sets it.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "data");
        public static void LoadLevel(string name) => Engine.Load(name);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>Escape is the phone's back key; it is down for the one frame after the host presses it.</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.back;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("AndroidJavaObject: " + className + "." + methodName);
        }

        public void Dispose() { }
    }

    public class WaitForEndOfFrame { }
}
