using System.IO;
using System.Linq;
using Xunit;
namespace XQuestARPG1.Tests
{
    public sealed class J7cScratch
    {
        [Fact]
        public void Scratch()
        {
            if (!File.Exists("/tmp/j7c/cmds.txt")) return;
            string[] lines = File.ReadAllLines("/tmp/j7c/cmds.txt");
            var m = typeof(LocationLoadTests).GetMethod("StartAt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            using GameSession game = (GameSession)m.Invoke(null, new object[] { lines[0] });
            var log = new System.Text.StringBuilder();
            foreach (string l in lines.Skip(1))
                log.Append("> " + l + "\n" + game.Run(l));
            File.WriteAllText("/tmp/j7c/scratch.log", game.Log + "\n=====\n" + log);
        }
    }
}
