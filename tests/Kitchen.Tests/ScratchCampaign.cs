using System;
using System.Linq;
using System.Reflection;
using System.Text;
using TelreTro;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Kitchen.Tests
{
    public class ScratchCampaign
    {
        private readonly ITestOutputHelper output;
        public ScratchCampaign(ITestOutputHelper output) { this.output = output; }

        static void Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            typeof(Program).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { words });
        }

        static void Dump(Transform t, StringBuilder sb, int depth)
        {
            var comps = string.Join(",", t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
            var text = t.GetComponent<UnityEngine.UI.Text>();
            sb.AppendLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " [off]") + " @" + t.position + " {" + comps + "}" + (text != null ? " '" + text.text + "'" : ""));
            for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), sb, depth + 1);
        }

        [Fact]
        public void Scratch()
        {
            var lines = (Environment.GetEnvironmentVariable("SCRATCH_LINES") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries);
            var game = GameRun.Start();
            foreach (var line in lines)
            {
                if (line == "dump")
                {
                    var sb = new StringBuilder();
                    Dump(game.CurrentState.transform, sb, 0);
                    output.WriteLine(sb.ToString());
                }
                else
                {
                    output.WriteLine("> " + line);
                    Run(line);
                }
            }
        }
    }
}
