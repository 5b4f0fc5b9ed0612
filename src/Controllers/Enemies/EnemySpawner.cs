/*
 * Inspector data for one enemy placed in a region: its type, variant and grade, marker transforms
 * that EnemyRegionSpawner hides and later destroys, and per-enemy properties passed to the spawn
 * call.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class EnemySpawner : MonoBehaviour
    {
        public XQConsts.EnemiesTypes EnemyType = XQConsts.EnemiesTypes.none;
        public XQConsts.EnemiesVariants Variant = XQConsts.EnemiesVariants.warrior;
        public XQConsts.EnemiesGrades Grade = XQConsts.EnemiesGrades.normal;

        public Transform Placeholder;
        public Transform LookAt;

        public EnemySpawnProperties SpawnProperties;
    }
}
