// Stand-ins for Unity's animation assets (AnimationClip, RuntimeAnimatorController, AnimatorOverrideController, Avatar):
// named placeholders holding clip lengths and overrides; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Avatar : Object
    {
        /// <summary>
        /// Settable in this stub; Unity's Avatar.isHuman is read-only.
        /// </summary>
        public bool isHuman { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        // A placeholder controller holds no clips.
        public virtual AnimationClip[] animationClips => new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // The controller's clips with the overrides applied.
        public override AnimationClip[] animationClips
        {
            get
            {
                var source = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
                var result = new AnimationClip[source.Length];
                for (int i = 0; i < source.Length; i++)
                    result[i] = source[i] != null && overrides.TryGetValue(source[i].name, out var o) && o != null ? o : source[i];
                return result;
            }
        }

        public AnimationClip this[string name]
        {
            // A name with no override gives null in this stub, unlike Unity, which gives the
            // original clip of that name.
            get => overrides.TryGetValue(name, out var clip) ? clip : null;
            set => overrides[name] = value;
        }

        public AnimationClip this[AnimationClip clip]
        {
            get => this[clip.name];
            set => this[clip.name] = value;
        }
    }
}
