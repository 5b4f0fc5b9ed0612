/*
 * Region spawner subclass that adds only a string BossRegionCode setting.
 */
using Zenvodor.XQuestARPG1.Common;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class EnemyMercsContainer : EnemyRegionSpawner
    {
        public string BossRegionCode;
    }
}
