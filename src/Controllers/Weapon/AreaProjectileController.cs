/*
 * Declares a projectile controller that adds no members and inherits all behavior from
 * ProjectileController.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Weapon
{
    public class AreaProjectileController:ProjectileController
    {
        
    }
}
