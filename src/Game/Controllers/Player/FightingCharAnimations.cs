/*
 * Reads the clip lengths from a fighting character's runtime animator into a name-keyed table and
 * answers length lookups. Unknown names are logged and return 1 second. Init must run before
 * GetBaseLength, because the table is created only there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class FightingCharAnimations
    {
        Dictionary<string, float> BaseLengths;

        public FightingCharAnimations()
        {
        }

        public void Init(FightingBaseController controller)
        {
            var runtimeController = controller.mainAnimator.runtimeAnimatorController;
            InitBaseLengths(runtimeController);
        }

        /// <summary>
        /// Null and zero-length clips are skipped, and the first clip of a given name wins.
        /// </summary>
        private void InitBaseLengths(RuntimeAnimatorController controller)
        {
            BaseLengths = new Dictionary<string, float>();

            foreach (AnimationClip clip in controller.animationClips)
            {
                if (clip != null)
                {
                    string name = clip.name;
                    float length = clip.length;
                    if (length > 0 && !BaseLengths.ContainsKey(name))
                    {
                        BaseLengths.Add(name, length);
                    }
                }
            }
        }

        public float GetBaseLength(string animName)
        {
            if (BaseLengths.ContainsKey(animName)) return BaseLengths[animName];

            Utilities.LogHelper.LogDebug("ANIMATION LENGTH NOT FOUND: " + animName);
            return 1f;
        }
    }
}
