/*
 * Four public methods with empty bodies; calls to them, such as animation events with these names,
 * do nothing.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player.Common
{
    public class SpellAnimationEventHandler : MonoBehaviour
    {
        public void ActivateCharacterEffect()
        {
        }

        public void ActivateEffect()
        {
        }

        public void ActivateCharacterEffect2()
        {
        }

        public void ActivateAdditionalEffect()
        {
        }
    }
}
