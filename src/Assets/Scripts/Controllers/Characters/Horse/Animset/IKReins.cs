using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse.Animset
{
    /// <summary>
    /// The horse's reins: their hand ends follow the rider's hands.
    /// </summary>
    public class IKReins : MonoBehaviour
    {
        /// <summary>
        /// The reins' ends held in the left and right hand.
        /// </summary>
        public Transform ReinLeftHand;
        public Transform ReinRightHand;

        /// <summary>
        /// The rider's animator (set when the rider mounts).
        /// </summary>
        [HideInInspector]
        public Animator RiderAnimator;

        private Transform riderLeftHand;
        private Transform riderRightHand;

        /// <summary>
        /// Takes the rider's hands from the rider's animator.
        /// </summary>
        public void Initialize()
        {
            riderLeftHand = RiderAnimator != null ? RiderAnimator.GetBoneTransform(HumanBodyBones.LeftHand) : null;
            riderRightHand = RiderAnimator != null ? RiderAnimator.GetBoneTransform(HumanBodyBones.RightHand) : null;
        }

        private void LateUpdate()
        {
            if (riderLeftHand != null && ReinLeftHand != null)
            {
                ReinLeftHand.position = riderLeftHand.position;
            }
            if (riderRightHand != null && ReinRightHand != null)
            {
                ReinRightHand.position = riderRightHand.position;
            }
        }
    }
}
