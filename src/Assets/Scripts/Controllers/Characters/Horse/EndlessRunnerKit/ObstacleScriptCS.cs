using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse.EndlessRunnerKit
{
    /// <summary>
    /// An obstacle on the track: running into it stops the rider; its bonus part (above it) is collected by jumping over it.
    /// </summary>
    public class ObstacleScriptCS : MonoBehaviour
    {
        /// <summary>
        /// The bonus part of the obstacle.
        /// </summary>
        public GameObject bonusObject;

        /// <summary>
        /// Is the object hit the obstacle's bonus part?
        /// </summary>
        public bool IsBonusCollider(GameObject collisionObject)
        {
            return bonusObject != null && collisionObject != null
                && (collisionObject == bonusObject || collisionObject.transform.IsChildOf(bonusObject.transform));
        }

        /// <summary>
        /// The bonus is collected: its part disappears.
        /// </summary>
        public void BonusEffect(GameObject collisionObject)
        {
            if (collisionObject != null)
            {
                collisionObject.SetActive(false);
            }
        }
    }
}
