using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using TelreTro;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kitchen.Tests
{
    /// <summary>
    /// The device clock, moved by the frame loop from its start; many reads in one frame mean a
    /// loop that never lets the frame end.
    /// </summary>
    public class SteppedDeviceClock : LorviRa.Foundation.SystemUtilities.SystemClock
    {
        public DateTime start = DateTime.Now;
        private int frame, reads;

        public DateTime CurrentDate()
        {
            if (frame != UnityEngine.Time.frameCount) { frame = UnityEngine.Time.frameCount; reads = 0; }
            if (++reads > 100) throw new InvalidOperationException("The clock is read in a loop within one frame");
            return start.AddSeconds(UnityEngine.Time.unscaledTime);
        }
    }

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

        /// <summary>
        /// A new app start on that data folder, before its boot: the last run's objects go, and so
        /// do the game's statics that a new process would not have.
        /// </summary>
        public static void Reset(string dataFolder)
        {
            // RateUsManager's finalizer looks up the event manager; in one app run it never runs,
            // but here many starts share a process and it would run on the GC's thread mid-test.
            if (Base.gameManager != null)
                GC.SuppressFinalize(Base.gameManager.rateUsManager);
            RestoreStatics();
            Host.Reset();
            Host.DataFolder = dataFolder;
            Host.SceneRootsFactory = Scenes.Create;
        }

        private static List<(FieldInfo field, object value)> statics;

        /// <summary>
        /// The game's mutable static fields (last played stage, tutorial list, cached services...)
        /// as a new process has them: read once before the first start, put back at every start.
        /// </summary>
        private static void RestoreStatics()
        {
            if (statics == null)
            {
                statics = typeof(Game).Assembly.GetTypes()
                    .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<'))
                    .Select(f => (f, Copy(f.GetValue(null))))
                    .ToList();
                return;
            }
            foreach (var (field, value) in statics)
                field.SetValue(null, Copy(value));
        }

        private static object Copy(object value)
        {
            // A collection comes back as a new one with the first contents; other values as they were.
            var type = value?.GetType();
            return type != null && type.IsGenericType && type.Namespace == "System.Collections.Generic"
                ? Activator.CreateInstance(type, value)
                : value;
        }

        public static Game Start(string dataFolder = null)
        {
            Reset(dataFolder ?? NewDataFolder());
            Scenes.CreateBoot();
            Program.Wait(10f, () => Base.gameManager != null && Base.gameManager.CurrentState != null);
            return Base.gameManager;
        }

        public static void Wait(float seconds)
        {
            Program.Wait(seconds);
        }

        /// <summary>Level 1's order in the Downtown kitchen: fries cooked in the pan, plated and served.</summary>
        public static readonly string[] ServeFries =
        {
            "tap Vegetables OnSelect 0", "drag Food(Clone) Pan", "tap Choice(Clone) OnClick", "wait 4",
            "tap Kitchen(Clone) OnCloseCategoryConsole", "drag Food(Clone) Serve", "drag Food(Clone) OrderSlot(Clone)"
        };

        /// <summary>Tutorial marked done and tutorial level 1 left for the map.</summary>
        public static Game StartOnTheMap(string dataFolder = null)
        {
            Game game = Start(dataFolder);
            Type("console tutorial resetSequence 4", "tap State_InGame OnClickPause", "tap Popup_Pause OnExitButtonClick", "wait 3");
            Assert.IsType<State_Map>(game.CurrentState);
            return game;
        }

        /// <summary>Lines typed into the example, run as it runs them.</summary>
        public static void Type(params string[] lines)
        {
            foreach (string line in lines)
            {
                try
                {
                    Program.Run(line.Split(' '));
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException("'" + line + "' failed", e);
                }
            }
        }
    }
}
