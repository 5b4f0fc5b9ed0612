/*
 * Holds plain stat data for attacks: ranged stats pair a range size with projectile settings, and
 * projectile stats derive an arrow flag from their type and an area flag from their special.
 */
namespace Zenvodor.XQuestARPG1.Domain.Cards
{
    using Zenvodor.XQuestARPG1.Common;
    using Zenvodor.XQuestARPG1.Engine;
    using UnityEngine;

    public class RangedStats
    {
        public float RangeSize;
        public ProjectileStats ProjectileStats;

        public RangedStats()
        {
            // Created here so a freshly constructed RangedStats never starts with a null
            // ProjectileStats.
            ProjectileStats = new ProjectileStats();
        }
    }


    public class ProjectileStats
    {
        public string ProjectileType;
        public XQConsts.ProjectileSpecials ProjectileSpecial;
        public string ProjectileExplosion;
        public float ProjectileSize;
        public float ProjectileSpeed;
        public float ProjectileLifetime;
        public GameCardSpell.ProjectilePositions ProjectileSpawnPosition;
        public Vector3 ProjectileSpawnOffset;

        public bool IsArrow
        {
            get
            {
                // A null type yields false without calling LevelHelper.
                return ProjectileType != null && LevelHelper.IsArrowOrBullet(ProjectileType);
            }
        }

        public bool IsArea
        {
            get
            {
                // Area, Cone and Line count as area; any other special gives false.
                return ProjectileSpecial == XQConsts.ProjectileSpecials.Area || ProjectileSpecial == XQConsts.ProjectileSpecials.Cone || ProjectileSpecial == XQConsts.ProjectileSpecials.Line;
            }
        }
    }


    public class MeleeStats
    {
        public float ExtraRange;
    }
}
