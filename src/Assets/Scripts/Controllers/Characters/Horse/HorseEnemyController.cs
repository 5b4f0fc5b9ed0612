using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// The chaser of the horse game: runs behind the rider, closes in for a while after the rider stumbles
    /// (a second stumble then is fatal) and catches the rider who falls.
    /// </summary>
    public class HorseEnemyController : MonoBehaviour
    {
        /// <summary>
        /// Distance behind the rider while following.
        /// </summary>
        public float FollowDistance = 25f;

        /// <summary>
        /// Distance behind the rider while chasing after a stumble.
        /// </summary>
        public float ChaseDistance = 4f;

        /// <summary>
        /// Seconds the chase lasts after a stumble.
        /// </summary>
        public float ChaseDuration = 6f;

        /// <summary>
        /// Distance at which the fallen rider is caught.
        /// </summary>
        public float CatchDistance = 1.5f;

        /// <summary>
        /// Speed at which the chaser closes in or falls back.
        /// </summary>
        public float ApproachSpeed = 8f;

        private enum EnemyStates
        {
            Waiting,
            Following,
            Chasing,
            PlayerCaught
        }

        private EnemyStates state;
        private float chaseTimeLeft;
        private float currentDistance;
        private Animator animator;

        public void Initialize()
        {
            animator = GetComponentInChildren<Animator>();
            state = EnemyStates.Waiting;
            chaseTimeLeft = 0;
            currentDistance = FollowDistance;
            SetMoving(false);
            UpdatePosition();
        }

        /// <summary>
        /// The race starts: the chaser runs after the rider.
        /// </summary>
        public void LaunchEnemy()
        {
            state = EnemyStates.Following;
            SetMoving(true);
        }

        /// <summary>
        /// The rider stumbled: the chaser closes in for a while.
        /// </summary>
        public void ChasePlayer()
        {
            if (state == EnemyStates.PlayerCaught)
            {
                return;
            }

            state = EnemyStates.Chasing;
            chaseTimeLeft = ChaseDuration;
        }

        public bool IsChasingPlayer()
        {
            return state == EnemyStates.Chasing;
        }

        /// <summary>
        /// The rider fell: the chaser catches up and attacks.
        /// </summary>
        public void PlayerDead()
        {
            state = EnemyStates.PlayerCaught;
            if (animator != null) animator.SetTrigger("AttackTrigger");
        }

        private void Update()
        {
            if (state == EnemyStates.Waiting)
            {
                return;
            }

            if (state == EnemyStates.Chasing)
            {
                chaseTimeLeft -= Time.deltaTime;
                if (chaseTimeLeft <= 0)
                {
                    state = EnemyStates.Following;
                }
            }

            float targetDistance = state == EnemyStates.Chasing ? ChaseDistance
                : (state == EnemyStates.PlayerCaught ? CatchDistance : FollowDistance);

            float step = ApproachSpeed * Time.deltaTime;
            if (Mathf.Abs(targetDistance - currentDistance) <= step)
            {
                currentDistance = targetDistance;
            }
            else
            {
                currentDistance += targetDistance > currentDistance ? step : -step;
            }

            if (state == EnemyStates.PlayerCaught && currentDistance <= CatchDistance)
            {
                SetMoving(false);
            }

            UpdatePosition();
        }

        private void SetMoving(bool isMoving)
        {
            if (animator != null) animator.SetBool("Moving", isMoving);
        }

        /// <summary>
        /// Places the chaser on the track behind the rider.
        /// </summary>
        private void UpdatePosition()
        {
            HorseGameScene scene = HorseGameScene.Instance;
            if (scene == null || scene.playerController == null || scene.CheckPointsMain == null)
            {
                return;
            }

            HorsePlayerController player = scene.playerController;
            Vector3 direction = scene.CheckPointsMain.getCurrentDirection();
            Vector3 playerGround = player.Blob != null ? player.Blob.position : player.transform.position;

            transform.position = playerGround - direction * currentDistance;
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
