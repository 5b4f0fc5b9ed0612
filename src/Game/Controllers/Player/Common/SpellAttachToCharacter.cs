/*
 * At Start, moves the enclosing AreaProjectileController onto a named part of the owning
 * character's visual. It zeroes the local position and applies RotationToSet as Euler angles. Any
 * exception during lookup or reparenting is logged, and the object stays where it is.
 */
using System;
using Zenvodor.XQuestARPG1.Controllers.Weapon;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player.Common
{
    public class SpellAttachToCharacter : MonoBehaviour
    {
        public string PartName;
        public Vector3 RotationToSet;

        // Start is called before the first frame update
        void Start()
        {
            try
            {
                // Both lookups search this object and its parents, so this component must sit
                // below both the projectile and the character.
                AreaProjectileController myself = this.gameObject.GetComponentInParent<AreaProjectileController>();
                CharBaseController parent = this.gameObject.GetComponentInParent<CharBaseController>();
                if (parent != null)
                {
                    var myHand = parent.Visual.FindByName(PartName);
                    if (myHand != null)
                    {                      
                        // The projectile's transform is reparented, not this component's, so the
                        // whole effect follows the part; local values are reset after SetParent so
                        // it sits exactly on the part.
                        myself.transform.SetParent(myHand.transform);
                        myself.transform.localPosition = Vector3.zero;
                        myself.transform.localRotation = Quaternion.Euler(RotationToSet);
                    }
                    else
                    {
                        LogHelper.LogDebug("CANNOT FIND PART NAMED: " + PartName);
                    }
                }
                else
                {
                    LogHelper.LogDebug("SpellAttachToCharacter must be child of CharBaseController");
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("ERROR: " + ex);
            }
        }
    }
}
