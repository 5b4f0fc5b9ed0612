using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Weapon
{
    /// <summary>
    /// A weapon mounted on a character (LevelHelper.MountWeapon): its card, its trail and its tip.
    /// IsAttacking is set by the owner while an attack animation runs.
    /// </summary>
    public class WeaponController : MonoBehaviour
    {
        /// <summary>
        /// Kept out of the Inspector because these are filled in code when the weapon is mounted.
        /// </summary>
        [HideInInspector]
        public GameCardEquipment Equipment;

        [HideInInspector]
        public WeaponTrail Trail;

        [HideInInspector]
        public Transform Tip;

        [HideInInspector]
        public bool IsAttacking;
    }
}
