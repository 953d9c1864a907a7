using System;
using System.IO;
using System.Reflection;
using TelreTro;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kitchen.Tests
{
    /// <summary>
    /// Starts the game as the example does (boot scene, then the scenes it loads), on a fresh
    /// data folder unless one is given, and steps it until the first screen is open.
    /// </summary>
    public static class GameRun
    {
        public static string NewDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "kitchen-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static Game Start(string dataFolder = null)
        {
            // A new app start: the game's tutorial list is read again, as in a new process.
            typeof(Tutorial).GetField("all", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Host.Reset();
            Host.DataFolder = dataFolder ?? NewDataFolder();
            Host.SceneRootsFactory = Scenes.Create;
            Scenes.CreateBoot();
            Program.Wait(10f, () => Base.gameManager != null && Base.gameManager.CurrentState != null);
            return Base.gameManager;
        }

        public static void Wait(float seconds)
        {
            Program.Wait(seconds);
        }
    }
}
