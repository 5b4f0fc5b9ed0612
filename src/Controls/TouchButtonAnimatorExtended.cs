using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Controls
{
    /// <summary>
    /// The sprite animator of a spell touch button, extended with the spell's icon, a disabled look,
    /// the cooldown overlay and the active-toggle mark.
    /// </summary>
    public class TouchButtonAnimatorExtended : TouchButtonSpriteAnimator
    {
        /// <summary>
        /// Multiplies the icon's sprite colours down to 40%.
        /// </summary>
        private static readonly Color DisabledColor = new Color(.4f, .4f, .4f);

        public Image imgIcon;
        public Image imgCooldown;
        public GameObject toggleActiveMark;

        /// <summary>
        /// The index of the spell bound to the button
        /// </summary>
        [HideInInspector]
        public int CustomIndex;

        public void SetImage(Sprite sprite)
        {
            imgIcon.sprite = sprite;
        }

        /// <summary>
        /// Greys the icon when disabled; an enabled button has no cooldown left to show
        /// </summary>
        public void SetDisabled(bool disabled)
        {
            imgIcon.color = disabled ? DisabledColor : Color.white;
            if (!disabled)
            {
                imgCooldown.fillAmount = 0f;
            }
        }

        /// <summary>
        /// The share of the cooldown still to run (1 = just cast)
        /// </summary>
        public void SetCooldownPct(float pct)
        {
            // Values out of range are clamped. For example, 1.3 fills the overlay fully and -0.2
            // shows nothing.
            imgCooldown.fillAmount = Mathf.Clamp01(pct);
        }

        public void SetToggleActive(bool active)
        {
            toggleActiveMark.SetActive(active);
        }
    }
}
