using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// The horse game's camera: follows the rider from behind and above, shakes when the rider stumbles or falls.
    /// </summary>
    public class HorseCameraController : MonoBehaviour
    {
        /// <summary>
        /// Camera place from the rider, in the rider's facing.
        /// </summary>
        public Vector3 FollowOffset = new Vector3(0f, 5f, -9f);

        /// <summary>
        /// The point looked at, from the rider.
        /// </summary>
        public Vector3 LookOffset = new Vector3(0f, 2f, 0f);

        private bool isFollowing = true;
        private Vector3 basePosition;
        private bool hasBasePosition;
        private float shakeTimeLeft;
        private float shakeAmount;

        /// <summary>
        /// Shakes the camera: strongly when the rider falls, lightly when he stumbles.
        /// </summary>
        public void Shake(bool isStrong)
        {
            shakeTimeLeft = isStrong ? 1f : 0.4f;
            shakeAmount = isStrong ? 0.4f : 0.15f;
        }

        /// <summary>
        /// The camera stays where it is (the rider rides away at the end of the race).
        /// </summary>
        public void StopFollowing()
        {
            isFollowing = false;
        }

        private void LateUpdate()
        {
            HorseGameScene scene = HorseGameScene.Instance;
            HorsePlayerController player = scene != null ? scene.playerController : null;

            if (isFollowing && player != null)
            {
                Quaternion facing = Quaternion.Euler(0f, -player.GetCurrentPlayerRotation(), 0f);
                basePosition = player.transform.position + facing * FollowOffset;
                hasBasePosition = true;
                transform.position = basePosition;
                transform.LookAt(player.transform.position + LookOffset);
            }
            else if (!hasBasePosition)
            {
                basePosition = transform.position;
                hasBasePosition = true;
            }

            if (shakeTimeLeft > 0)
            {
                shakeTimeLeft -= Time.deltaTime;
                transform.position = shakeTimeLeft > 0 ? basePosition + Random.insideUnitSphere * shakeAmount : basePosition;
            }
        }
    }
}
