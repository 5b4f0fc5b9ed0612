using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.Stats;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Region spawner with the trigger-driven lifecycle turned off: Awake marks initialization,
    /// generation, spawn and wake as complete and creates an empty enemy list, and every lifecycle
    /// entry point is overridden to do nothing, so the class serves only as a holder for the
    /// Enemies list.
    /// </summary>
    public class EnemySummonsContainer : EnemyRegionSpawner
    {
        /// <summary>
        /// Runs before Start, so by the time Start calls Initialize, the empty override and the
        /// completion flags are already in place.
        /// </summary>
        private void Awake()
        {
            this.isInitialized = true;
            this.IsSpawnCompleted = true;
            this.IsGenerateCompleted = true;
            this.IsWakeCompleted = true;

            this.Enemies = new List<EnemyController>();
        }

        protected override void Initialize()
        {
        }

        public override void GenerateEnemies()
        {
        }

        public override void SpawnEnemies(bool wakeEnemies)
        {
        }

        public override void WakeEnemies()
        {
        }
    }
}
