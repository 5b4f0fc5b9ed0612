using Assets.Scripts.Controllers.Characters.Horse.EndlessRunnerKit;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse
{
    /// <summary>
    /// A collider of the horse rider (front or side): reports the obstacles and coins it runs into.
    /// </summary>
    public class HorsePlayerCollider : MonoBehaviour
    {
        public enum HorsePlayerColliderTypes
        {
            Front,
            Side
        }

        public delegate void ObstacleCollisionDelegate(ObstacleScriptCS obstacle, GameObject collisionObject, bool isBonus);
        public delegate void PowerupCollisionDelegate(PowerupScriptCS powerup, GameObject collisionObject);

        public event ObstacleCollisionDelegate OnObstacleCollision;
        public event PowerupCollisionDelegate OnPowerupCollision;

        public HorsePlayerColliderTypes ColliderType { get; private set; }

        /// <summary>
        /// Sets the collider's type; an object without a collider gets one of the type's shape
        /// (front: just ahead of the horse's chest; side: the horse's body).
        /// </summary>
        public void Init(HorsePlayerColliderTypes colliderType)
        {
            ColliderType = colliderType;

            if (GetComponent<Collider>() == null)
            {
                var box = gameObject.AddComponent<BoxCollider>();
                box.isTrigger = true;
                if (colliderType == HorsePlayerColliderTypes.Front)
                {
                    box.center = new Vector3(0, 1f, 1.5f);
                    box.size = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    box.center = new Vector3(0, 1f, 0);
                    box.size = new Vector3(2f, 1f, 2f);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // already picked up or collected
            if (!other.gameObject.activeInHierarchy)
            {
                return;
            }

            ObstacleScriptCS obstacle = other.GetComponentInParent<ObstacleScriptCS>();
            if (obstacle != null)
            {
                if (OnObstacleCollision != null)
                {
                    OnObstacleCollision(obstacle, other.gameObject, obstacle.IsBonusCollider(other.gameObject));
                }
                return;
            }

            PowerupScriptCS powerup = other.GetComponentInParent<PowerupScriptCS>();
            if (powerup != null && OnPowerupCollision != null)
            {
                OnPowerupCollision(powerup, other.gameObject);
            }
        }
    }
}
