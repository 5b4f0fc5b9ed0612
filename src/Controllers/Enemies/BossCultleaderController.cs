/*
 * Boss controller that binds its animation clips with an empty prefix and can switch invincibility
 * on and off.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossCultleaderController : EnemyController
    {
        public BossCultleaderController() { }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);
        }

        /// <summary>
        /// Keeps the character's IsInvincible flag and the child named ShadowShield in step, so the
        /// shield shows only while invincible. If no such child exists, only the flag changes.
        /// </summary>
        public void SetInvincible(bool invi)
        {
            this.Char.IsInvincible = invi;

            GameObject shadow = UnityExtensions.FindByName(this.gameObject, "ShadowShield");
            if (shadow != null) shadow.SetActive(invi);
        }
    }
}
