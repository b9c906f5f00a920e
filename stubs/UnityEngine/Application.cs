// Stand-in for the Unity engine's Application: version, save folder and quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// The folder in the PERSISTENT_DATA_PATH environment variable, else one in the user's data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "fighting-game");
            }
        }

        /// <summary>
        /// Sends OnApplicationQuit, then tells the host to end the run.
        /// </summary>
        public static void Quit()
        {
            Host.SendToAll("OnApplicationQuit");
            Host.quit = true;
        }
    }
}
