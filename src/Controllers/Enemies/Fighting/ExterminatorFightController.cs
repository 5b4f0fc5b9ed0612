/*
 * Gives the Exterminator fighting enemy its sound clip names by overriding the
 * FightingEnemyController SFX properties with constant strings. Voice clips come from the
 * exterminator set under "Enemies", and combat clips come from the shared Weapons set.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies.Fighting
{
    /// <summary>
    /// Script with the especific behaviour of the Exterminator FightingEnemy.
    /// </summary>
    public class ExterminatorFightController : FightingEnemyController
    {
        // SFX
        public override string SfxWin { get { return "Enemies/exterminator-taunt1"; } }
        public override string SfxDeath { get { return "Enemies/exterminator-dead1"; } }
        /// <summary>
        /// The clip number runs from hurt1 to hurt3 as the level goes from low to high.
        /// ShellFightController returns these same voice paths.
        /// </summary>
        public override string SfxHurtLow { get { return "Enemies/exterminator-hurt1"; } }
        public override string SfxHurtMed { get { return "Enemies/exterminator-hurt2"; } }
        public override string SfxHurtHigh { get { return "Enemies/exterminator-hurt3"; } }
        public override string SfxAttackLow { get { return "Weapons/FightingAttack1"; } }
        public override string SfxAttackMed { get { return "Weapons/FightingAttack2"; } }
        public override string SfxAttackHigh { get { return "Weapons/FightingAttack3"; } }
        public override string SfxBlockMed { get { return "Weapons/FightingBlock1"; } }
        public override string SfxImpactMed { get { return "Weapons/FightingImpact1"; } }
    }
}
