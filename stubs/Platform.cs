// Stand-in for the game engine's platform services: Time, Input, Application, Debug, Resources,
// WWW.EscapeURL and the Android bridge. Input is fed by the host program; Application's platform
// and data folder are settings the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.time);
        public static float deltaTime => Engine.inFixed ? Engine.FixedStep : Engine.FrameStep;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static int mouseFrame = -1, keyFrame = -1;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>The mouse button goes down during the next frame.</summary>
        public static void Tap() => mouseFrame = Engine.frame + 1;

        /// <summary>The key is held during the next frame.</summary>
        public static void Press(KeyCode key)
        {
            keys.Add(key);
            keyFrame = Engine.frame + 1;
        }

        internal static void EndFrame()
        {
            if (keyFrame <= Engine.frame) keys.Clear();
        }

        internal static void Clear()
        {
            mouseFrame = keyFrame = -1;
            keys.Clear();
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseFrame == Engine.frame;
        public static bool GetKey(KeyCode key) => keyFrame == Engine.frame && keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key);
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string dataPath;

        public static RuntimePlatform platform { get; set; } =
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>A folder of this machine unless the host sets another.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "runner-game");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>There is no renderer: the capture is a blank one-pixel PNG.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            Console.WriteLine("Screenshot: " + filename);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(message.ToString());
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception.ToString());
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        public static void Break() => Console.WriteLine("Debug.Break");
    }

    /// <summary>Assets by path, registered by the host as the engine's Resources folders hold them.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        public static void Add(string path, params Object[] objects)
        {
            if (!assets.TryGetValue(path, out var list)) assets[path] = list = new List<Object>();
            list.AddRange(objects);
        }

        internal static void Clear() => assets.Clear();

        public static Object Load(string path) => assets.TryGetValue(path, out var list) ? list.FirstOrDefault() : null;
        public static Object Load(string path, Type type) => assets.TryGetValue(path, out var list) ? list.FirstOrDefault(type.IsInstanceOfType) : null;
        public static T[] LoadAll<T>(string path) where T : Object => assets.TryGetValue(path, out var list) ? list.OfType<T>().ToArray() : new T[0];
    }

    public sealed class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    /// <summary>There is no Java runtime here: the object prints what it is asked to do.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("AndroidJavaObject " + className);
        }

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }
}
