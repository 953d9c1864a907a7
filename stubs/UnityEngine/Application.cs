// Stand-in for Unity's Debug, Application, SystemInfo, Screen, Input and their enums (not Unity's code): console logging, data folder, host-fed input.
using System;
using System.IO;
using UnityEngine.Rendering;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, Format(message));
        }

        /// <summary>
        /// The context object is ignored here, whereas Unity uses it to point at that object in the
        /// Editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Format(message));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Format(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string text, string stackTrace = "")
        {
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : "[Error] ";
            Console.Out.WriteLine(prefix + text);
            if (type == LogType.Exception && stackTrace.Length > 0)
                Console.Out.WriteLine(stackTrace);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.DataFolder);
                return Host.DataFolder;
            }
        }

        /// <summary>
        /// These values are fixed here, whereas Unity returns the version and bundle identifier
        /// from the player settings and lets internetReachability only be read.
        /// </summary>
        public static string version => "1.0";
        public static string identifier => "com.example.kitchen";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;

        /// <summary>
        /// Here the URL is only printed, whereas Unity opens it in the browser or in the app that
        /// handles it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.RequestQuit();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
                return;
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Error] exception in a log handler: " + e.Message);
            }
        }

        internal static void ResetEvents()
        {
            logMessageReceived = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // The id is random and kept in the data folder, so deleting that folder gives a
                // new one, whereas Unity reads it from the device.
                string file = Path.Combine(Host.DataFolder, "device-id.txt");
                if (File.Exists(file))
                {
                    string id = File.ReadAllText(file).Trim();
                    if (id.Length > 0)
                        return id;
                }
                Directory.CreateDirectory(Host.DataFolder);
                string created = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, created);
                return created;
            }
        }

        public static string deviceModel => "Stand-in Device";
        public static string operatingSystem => "Android OS (stand-in)";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.OpenGLES3;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The portrait size is fixed here, whereas Unity reports the real screen's size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        W = 119
    }

    /// <summary>No real input: no mouse button is pressed; the rest reads what the host feeds through UnityEngine.StandIn.Host.</summary>
    public static class Input
    {
        public static int touchCount => Host.Touches.Length;
        public static Touch[] touches => (Touch[])Host.Touches.Clone();
        public static Vector3 mousePosition => Host.MousePosition;

        public static Touch GetTouch(int index)
        {
            return Host.Touches[index];
        }

        /// <summary>
        /// This is always false, even while the host feeds touches, whereas Unity by default also
        /// reports a touch as mouse button 0.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keyDownFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }
    }
}
