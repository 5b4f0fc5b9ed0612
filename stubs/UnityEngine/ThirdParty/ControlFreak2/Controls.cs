// Stand-in for Control Freak 2's rig and touch controls: they keep the settings made on them; nothing is drawn or touched.
using System.Collections.Generic;
using ControlFreak2.Internal;
using UnityEngine;

namespace ControlFreak2
{
    public class InputRig : MonoBehaviour
    {
        public class SwitchCollection
        {
            public bool changed;
        }

        public SwitchCollection rigSwitches = new SwitchCollection();

        /// <summary>Applies the switches to the rig's controls; the stand-in's switches drive nothing, so applying only clears the change flag.</summary>
        public void ApplySwitches(bool forceAll)
        {
            rigSwitches.changed = false;
        }
    }

    public class GamepadManager : MonoBehaviour
    {
    }

    public abstract class TouchControl : MonoBehaviour
    {
        public DisablingConditionSet disablingConditions = new DisablingConditionSet();
    }

    public class TouchButton : TouchControl
    {
        /// <summary>Recomputes the touch area from the hierarchy; the stand-in has none to compute.</summary>
        public void InvalidateHierarchy()
        {
        }
    }

    public class DynamicRegion : TouchControl
    {
    }

    public class SuperTouchZone : TouchControl
    {
    }

    public class TouchButtonSpriteAnimator : MonoBehaviour
    {
        public enum ControlState { Defaults, ActiveDefaults }

        public class SpriteConfig
        {
            public Color color = Color.white;
            public float scale = 1f;
        }

        private readonly Dictionary<ControlState, SpriteConfig> configs = new Dictionary<ControlState, SpriteConfig>();

        public SpriteConfig GetStateSpriteConfig(ControlState state)
        {
            if (!configs.TryGetValue(state, out SpriteConfig config))
            {
                config = new SpriteConfig();
                configs[state] = config;
            }
            return config;
        }
    }
}

namespace ControlFreak2.Internal
{
    public class DisablingConditionSet
    {
        public enum MobileModeRelation { AlwaysEnabled, InEither, ConditionlessOnMobileAndDisableOnPC }

        public bool disableWhenCursorIsUnlocked;
        public bool disableWhenTouchScreenInactive;
        public MobileModeRelation mobileModeRelation;
    }
}
