// The player's start: `dotnet run --project stubs/Player [-- SceneName]`, then typed commands on standard input.
using System;

namespace XQuestARPG1.Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GamePlayer player = new GamePlayer(Console.Out);
            player.Start(args.Length > 0 ? args[0] : GamePlayer.StartScene);
            while (player.Execute(Console.ReadLine()))
            {
            }
        }
    }
}
