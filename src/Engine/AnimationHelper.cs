using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// Sets the animations of enemies and allies: the animator override controller of their animation set,
    /// loaded once and kept until ClearCache.
    /// </summary>
    public static class AnimationHelper
    {
        private const string COMMON_ANIMATIONS = "Common";

        private static readonly Dictionary<string, AnimatorOverrideController> controllers =
            new Dictionary<string, AnimatorOverrideController>();

        /// <summary>
        /// Applies the animation set "Animations/{name}/{prefix}Animator" to the controller's animators, where name is
        /// the controller's own set (its CacheKey) unless given, or the set shared by all characters when isCommon;
        /// prefix picks a variant of the set (Wizard, Archer...).
        /// </summary>
        public static void SetupAnimationClips(this EnemyController controller, string prefix = "", string name = null,
            bool isCommon = false)
        {
            string setName = isCommon ? COMMON_ANIMATIONS : (string.IsNullOrEmpty(name) ? controller.CacheKey : name);
            string path = "Animations/" + setName + "/" + prefix + "Animator";

            AnimatorOverrideController overrideController;
            if (!controllers.TryGetValue(path, out overrideController) || overrideController == null)
            {
                overrideController = Resources.Load<AnimatorOverrideController>(path);
                if (overrideController == null)
                {
                    LogHelper.LogDebug("ANIMATIONS NOT FOUND: " + path);
                    return;
                }
                controllers[path] = overrideController;
            }

            foreach (Animator animator in controller.animators)
            {
                animator.runtimeAnimatorController = overrideController;
            }
            controller.InitAnimations(overrideController);
        }

        public static void ClearCache()
        {
            controllers.Clear();
        }
    }
}
