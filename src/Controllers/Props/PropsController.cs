/*
 * Destroys its own object when it is entered by a collider whose object carries a WeaponController
 * that reports IsAttacking.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Controllers.Weapon;

namespace Zenvodor.XQuestARPG1.Controllers.Props
{
    public class PropsController : MonoBehaviour
    {
        #region Public properties
        #endregion

        #region Private fields
        #endregion

        #region MonoBehaviour functions
        void Awake()
        {
        }

        void OnTriggerEnter(Collider other)
        {
            if (other != null
                && other.gameObject != null)
            {
                var weapon = other.gameObject.GetComponent<WeaponController>();
                // A weapon that touches the prop without attacking leaves it intact; a real hit is
                // logged before removal.
                if (weapon != null
                    && weapon.IsAttacking)
                {
                    Debug.Log("HIT BY: " + other.gameObject.name);
                    Destroy(this.gameObject);
                }
            }
        }
        #endregion
    }
}
