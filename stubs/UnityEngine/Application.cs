// Stand-in for UnityEngine.Application (Unity is not on this machine): there is no browser, so
// OpenURL prints the address; Quit ends the program; LoadLevelAsync loads the host's scene.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version = "1.0";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>This user's data folder; the SPACE_DATA_PATH setting may point it elsewhere.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("SPACE_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SpaceSimulator");
        /// <summary>Called by Quit; the host ends the program there.</summary>
        public static Action quitHandler = () => Environment.Exit(0);

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            quitHandler();
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return PlayerLoop.LoadSceneAsync(index);
        }
    }
}
