/*
 * Gives the BarbarianBrogrer fighting enemy its sound clip names by overriding the
 * FightingEnemyController SFX properties with constant strings, and adds no other behaviour. Its
 * voice clips come from the "Ally" folder rather than "Enemies".
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies.Fighting
{
    /// <summary>
    /// Script with the especific behaviour of the BarbarianBrogrer FightingEnemy.
    /// </summary>
    public class BarbarianBrogrerFightController : FightingEnemyController
    {
        // SFX
        public override string SfxWin { get { return "Ally/barbarian-brog-taunt1"; } }
        public override string SfxDeath { get { return "Ally/barbarian-brog-dead1"; } }
        public override string SfxHurtLow { get { return "Ally/barbarian-brog-hurt1"; } }
        public override string SfxHurtMed { get { return "Ally/barbarian-brog-hurt2"; } }
        public override string SfxHurtHigh { get { return "Ally/barbarian-brog-hurt3"; } }
        /// <summary>
        /// Attack, block and impact clips use the same Weapons paths in all five fighting
        /// controllers in this set, so only the voice lines set them apart.
        /// </summary>
        public override string SfxAttackLow { get { return "Weapons/FightingAttack1"; } }
        public override string SfxAttackMed { get { return "Weapons/FightingAttack2"; } }
        public override string SfxAttackHigh { get { return "Weapons/FightingAttack3"; } }
        public override string SfxBlockMed { get { return "Weapons/FightingBlock1"; } }
        public override string SfxImpactMed { get { return "Weapons/FightingImpact1"; } }
    }
}
