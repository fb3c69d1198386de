// Stand-in for UnityEngine.Application, Screen, SleepTimeout and SystemInfo (engine stand-in, see
// README): a desktop platform that is always online. Quit sends OnApplicationQuit to the scripts,
// saves PlayerPrefs and ends the host; OpenURL only logs the address.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always "1.0" here, whereas Unity answers the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// The value is only stored: frames here always advance time by Engine.FrameTime, whereas
        /// in Unity it sets the frame rate the player aims for.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb != null) cb(condition, stack, type);
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>A stable id for this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "/" + Environment.UserName;
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(seed));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
