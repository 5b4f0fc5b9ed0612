/*
 * Plays the hero, a goblin and the ally in the A1O1 field location by sending typed commands to a
 * GameSession. The tests check melee damage down to the goblin's death and its XP, the goblin's AI
 * moving from idle to pursuit to attack, and the ally keeping up with the hero. Each test saves a
 * slot with the first primary quest advanced two tasks and starts the location with FixedRolls as
 * XQGameContext.Rnd, so every combat roll is predictable. Dispose puts back the generator captured
 * when the instance was built.
 */
using System;
using UnityEngine;
using Xunit;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Status;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using static Zenvodor.XQuestARPG1.Controllers.Enemies.EnemyController;

namespace XQuestARPG1.Tests
{
    /// <summary>The hero, an enemy and the ally in a field location the player starts (A1O1, the first quest's FindCave task).</summary>
    public sealed class CharacterTests : IDisposable
    {
        // Rolls that pass no percent check and take the low end of a range: no miss, dodge, crit, block, stun or flight; least damage.
        sealed class FixedRolls : System.Random
        {
            /// <summary>
            /// Returns the top of [0, maxValue): Next(101) gives 100, so a "roll &gt; pct" check
            /// passes and a "roll &lt;= pct" check fails for any pct under 100. Math.Max keeps
            /// Next(0) at 0 rather than -1.
            /// </summary>
            public override int Next(int maxValue) => Math.Max(maxValue - 1, 0);
            /// <summary>
            /// Always the lower bound, so a damage draw over [min, max + 1) yields min.
            /// </summary>
            public override int Next(int minValue, int maxValue) => minValue;
        }

        /// <summary>
        /// Captured per test instance, because xUnit builds a new instance for each test, so
        /// FixedRolls never outlives its test.
        /// </summary>
        readonly System.Random rolls = XQGameContext.Rnd;

        public void Dispose() => XQGameContext.Rnd = rolls;

        // The slot as the game saves it when the first quest reaches its task in A1O1; the player started on that location.
        static GameSession StartFieldLocation(Action<SaveSlotStatus> changeSlot = null)
        {
            // The callback runs inside SaveNewHero before its final save, so the quest progress
            // below is what gets written to the data folder.
            string dataPath = GameSession.SaveNewHero(slot =>
            {
                XQContext.BeginPrimaryQuest("Q1_01P");
                // Each completion moves to the quest's next task; two of them reach the task whose
                // location is started below.
                XQContext.ActiveTaskCompleted();
                XQContext.ActiveTaskCompleted();
                // Runs after the quest progress, so a test can still change the slot, for example
                // by dropping the ally.
                changeSlot?.Invoke(slot);
            });
            // Set before the session starts, so the scene's very first rolls already use it.
            XQGameContext.Rnd = new FixedRolls();
            return new GameSession("A1O1", dataPath);
        }

        /// <summary>
        /// Looked up on each access, so it always reads the current scene's hero.
        /// </summary>
        static HeroController Hero => GameScene.Instance.heroController;
        /// <summary>
        /// GameObject.Find returns null once the goblin is destroyed or inactive, and calling
        /// GetComponent on that null throws; tests that outlive the goblin keep a reference
        /// instead.
        /// </summary>
        static EnemyController Goblin => GameObject.Find("Goblin1").GetComponent<EnemyController>();

        [Fact]
        public void HeroHitsAnEnemyInReachForTheDamageCombatComputesUntilItDiesAndIsCounted()
        {
            using GameSession game = StartFieldLocation(slot => slot.Ally = null);
            EnemyController goblin = Goblin;
            Enemy enemy = goblin.Enemy;
            // The goblin is moved to x = 4, input is enabled, and the hero walks right for a
            // quarter second.
            game.Run("move Goblin1 4 0 0", "call scene EnableUserIteraction true", "axis Horizontal 1", "wait 0.25", "axis Horizontal 0");
            Assert.True(Hero.transform.position.x > 1.5f, "walked toward the goblin: " + Hero.transform.position);

            // The least damage of the hero's weapon, less the goblin's damage reduction.
            int damage = Hero.Char.GetCurrentDamage(false)[0] + Hero.Char.GetElementalDamage(out _, out _, out _, out _);
            // The reduction is capped at 90% and the cut is truncated: damage 10 with 0.25
            // reduction becomes 10 - 2 = 8.
            damage -= (int)(damage * Math.Min(enemy.GetCurrentDamageReduction(), 0.9f));
            int hp = enemy.HPCurrent;
            // A first hit that is neither zero nor lethal lets the exact HP check below mean
            // something.
            Assert.InRange(damage, 1, hp - 1);
            game.Run("key Attack down", "frames 2", "key Attack up", "wait 0.5");
            Assert.Equal(hp - damage, enemy.HPCurrent);

            long xp = XQContext.Hero.CurrentXP;
            // Direct attacks 0.6 s apart, at most 30, stopping as soon as the goblin is dead.
            for (int i = 0; i < 30 && enemy.Status != XQConsts.CharStatuses.Dead; i++)
                game.Run("call Hero AttackMelee", "wait 0.6");
            Assert.Equal(XQConsts.CharStatuses.Dead, enemy.Status);
            // Exactly one kill's XP is added.
            Assert.Equal(xp + enemy.XPPerKill, XQContext.Hero.CurrentXP);
            game.Run("wait 1");
            Assert.Equal(AIStatuses.None, goblin.aiStatus);
            // The dead pose is driven by an Animator on a child object, not on the goblin's root.
            Assert.True(goblin.GetComponent<Animator>() == null && goblin.GetComponentInChildren<Animator>().GetBool("IsDead"));
            // About five seconds after death the body is gone from the scene.
            game.Run("wait 4");
            Assert.Null(GameObject.Find("Goblin1"));
            game.AssertNoExceptions();
        }

        [Fact]
        public void EnemyStaysIdleUntilTheHeroComesNearThenPursuesAndAttacksIt()
        {
            using GameSession game = StartFieldLocation(slot => slot.Ally = null);
            EnemyController goblin = Goblin;
            // With no input for a second, the goblin stays at its spawn point.
            game.Run("call scene EnableUserIteraction true", "wait 1");
            Assert.Equal(AIStatuses.Idle, goblin.aiStatus);
            Assert.Equal(new Vector3(10, 0, 0), goblin.transform.position);

            // A short step right brings the hero within the goblin's notice; the extra 0.6 s gives
            // it time to react.
            game.Run("axis Horizontal 1", "wait 0.3", "axis Horizontal 0", "wait 0.6");
            Assert.Equal(AIStatuses.Pursue, goblin.aiStatus);
            Assert.True(goblin.transform.position.x < 9.5f, "comes for the hero: " + goblin.transform.position);

            int hp = Hero.Char.HPCurrent;
            game.Run("wait 3");
            Assert.Equal(AIStatuses.Attack, goblin.aiStatus);
            Assert.True(Vector3.Distance(goblin.transform.position, Hero.transform.position) <= goblin.GetMeleeAttackDistance());
            Assert.True(Hero.Char.HPCurrent < hp, "the goblin's blows hurt the hero");
            game.AssertNoExceptions();
        }

        [Fact]
        public void AllyFollowsTheHero()
        {
            using GameSession game = StartFieldLocation();
            AllyController ally = GameScene.Instance.allyController;
            // The goblin is sent far off so it doesn't draw the ally, then the hero runs left for
            // two seconds.
            game.Run("move Goblin1 100 0 100", "call scene EnableUserIteraction true", "axis Horizontal -1", "wait 2", "axis Horizontal 0");
            Assert.True(Hero.transform.position.x < -10f);
            Assert.True(ally.transform.position.x < -5f, "the ally went after the hero: " + ally.transform.position);

            game.Run("wait 3");
            Assert.Equal(AIStatuses.Follow, ally.aiStatus);
            // Once it has settled, the ally stays within a band of 0.5 to 3 units from the hero.
            Assert.InRange(Vector3.Distance(ally.transform.position, Hero.transform.position), 0.5f, 3f);
            game.AssertNoExceptions();
        }
    }
}
