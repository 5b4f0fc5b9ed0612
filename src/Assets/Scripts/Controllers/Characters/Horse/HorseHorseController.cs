using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// The horse of the horse game: carries the rider on its saddle bone and plays the horse's animations.
    /// </summary>
    public class HorseHorseController : MonoBehaviour
    {
        /// <summary>
        /// The bone the rider sits on.
        /// </summary>
        public Transform heroParentBone;

        private Animator animator;

        public void Initialize()
        {
            animator = GetComponentInChildren<Animator>();
            if (heroParentBone == null)
            {
                heroParentBone = transform;
            }
        }

        public void SetMoving(bool isMoving)
        {
            if (animator != null) animator.SetBool("Moving", isMoving);
        }

        public void SetSprinting(bool isSprinting)
        {
            if (animator != null) animator.SetBool("Sprinting", isSprinting);
        }

        /// <summary>
        /// Speed of the gallop, 0 at the slowest.
        /// </summary>
        public void SetSpeedFactor(float speedFactor)
        {
            if (animator != null) animator.SetFloat("MoveSpeedFactor", speedFactor);
        }

        public void JumpAnimation()
        {
            if (animator != null) animator.SetTrigger("JumpTrigger");
        }

        public void DeathAnimation()
        {
            if (animator != null)
            {
                animator.SetBool("Moving", false);
                animator.SetTrigger("DeathTrigger");
            }
        }
    }
}
