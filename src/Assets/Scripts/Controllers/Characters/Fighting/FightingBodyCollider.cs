/*
 * Sits on a fighter's body collider and turns trigger contact from another fighter's armed hit
 * collider into a BodyColliderEnter event that carries both colliders.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Fighting
{
	public class FightingBodyCollider : MonoBehaviour
	{
		public FightingBaseController Owner;
		public FightingBaseController Target;

		public delegate void BodyColliderEnterDelegate(FightingBodyCollider collider, FightingHitCollider hit);
        public event BodyColliderEnterDelegate BodyColliderEnter;

        public Collider Collider;

        void OnTriggerEnter(Collider other)
        {
            var comp = other.GetComponent<FightingHitCollider>();
            // Contact from the owner's own hit colliders and from hit colliders with no AttackId
            // is ignored; clearing AttackId before raising the event means one attack lands at
            // most once.
            if (comp != null && comp.Owner.gameObject != Owner.gameObject && comp.AttackId != null)
            {
                comp.AttackId = null;
                if (BodyColliderEnter != null)
                {
                    BodyColliderEnter(this, comp);
                }
            }
        }
	}
}
