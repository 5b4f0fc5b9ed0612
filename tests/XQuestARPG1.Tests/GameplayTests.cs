using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace XQuestARPG1.Tests
{
    /// <summary>Potions, inventory, loot, merchant, level up, game over and pause in locations the player loads from a
    /// slot made by hero creation (A1O2: a goblin camp 20 ahead of the hero; A1BASE: the merchant 12 ahead).</summary>
    public sealed class GameplayTests
    {
        static GameSession StartLocation(string locationId, Action<SaveSlotStatus> changeSlot = null)
        {
            string dataPath = Path.Combine(Path.GetTempPath(), "xq-gameplay-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XQ_DATA_PATH", dataPath);
            EngineLoop.Reset();
            XQContext.IsInitialized = false;
            XQContext.Initialize();
            XQContext.CreateNewGameSlot(false);
            Hero hero = XQContext.CreateNewHero();
            XQContext.InitNewHeroClass(hero, true, false, false);
            XQContext.TutorialCompleted(hero, 0);
            XQContext.BeginPrimaryQuest("Q1_01P");
            XQContext.Slot.LocationId = locationId;
            changeSlot?.Invoke(XQContext.Slot);
            XQContext.SaveCurrentSlot(XQContext.Slot.SaveType);

            // The player starts the game at the main menu and continues the saved slot.
            GameSession game = new GameSession("MainMenuScene", dataPath);
            game.Run("call scene ContinueAdventureButtonClicked", "wait 6", "call scene EnableUserIteraction true", "frames 1");
            return game;
        }

        static LevelCharacter HeroChar => GameScene.Instance.heroController.Char;

        static int Potions(bool hp) => XQContext.Slot.GetPotionsCount(hp);

        static void AssertNoExceptionLines(GameSession game) =>
            Assert.DoesNotContain(game.Log.Split('\n'), line => line.StartsWith("Exception:"));

        [Fact]
        public void Explore()
        {
            string[] lines = File.ReadAllLines("/tmp/j7b/cmds.txt");
            using GameSession game = StartLocation(lines[0]);
            foreach (string l in lines.Skip(1)) game.Run(l);
            File.WriteAllText("/tmp/j7b/out.txt", game.Log);
        }
    }
}
