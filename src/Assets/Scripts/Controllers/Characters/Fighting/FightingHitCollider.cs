using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;

namespace Assets.Scripts.Controllers.Characters.Fighting {
    public class FightingHitCollider : MonoBehaviour {
        /// <summary>
        /// The hit collision type
        /// </summary>
        public XQConsts.Fighting.HitColliderTypes ColliderType;
        /// <summary>
        /// The owning attacker
        /// </summary>
        public FightingBaseController Owner;
        /// <summary>
        /// The target recipient of attack
        /// </summary>
        public FightingBaseController Target;
        /// <summary>
        /// The associated collider for easier references
        /// </summary>
        public Collider Collider;
        /// <summary>
        /// Attack Id
        /// </summary>
        public string AttackId;
        /// <summary>
        /// Attack type
        /// </summary>
        public XQConsts.Fighting.AttackTypes AttackType;
    }
}
