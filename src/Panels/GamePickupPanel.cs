/*
 * Shows a short toast for a picked-up equipment or item card. DisplayPickup pushes the last
 * existing toast upward, fades out the others, and spawns a new panel. The new panel's Start fills
 * in the texts and icons, places the panel below the screen, then slides and fades it in. It fades
 * out after a display delay and is destroyed later on a timer. Equipment stays 2.5 s and plain
 * items 1.5 s, and movement offsets are scaled by ScreenScale.
 */
using System.Collections;
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GamePickupPanel : BaseUI
    {
        public Image bgImage;
        public Image bgOverlay;
        public Image iconDefaultBg;
        public Image icon;
        public Image iconRarity;
        public Image iconFrame;
        public Image iconUnidentified;
        public Text txtEquipName;
        public Text txtEquipDesc;
        public Text txtItemName;

        private const float FadeInTime = 0.3f;
        private const float FadeOutTime = 0.3f;
        private const float DisplayTimeEquip = 2.5f;
        private const float DisplayTimeItem = 1.5f;

        private RectTransform rect;
        private CanvasScaler scaler;

        /// <summary>
        /// Equip takes precedence, and Item is used only when Equip is null.
        /// </summary>
        private GameCardEquipment Equip;
        private GameCardItem Item;

        public static void DisplayPickup(GameObject container, GameCardEquipment equip, GameCardItem item)
        {
            try
            {
                // When both cards are null, nothing is shown.
                if (equip != null || item != null)
                {
                    var pickupPanels = container.GetComponentsInChildren<GamePickupPanel>();
                    if (pickupPanels != null && pickupPanels.Length > 0)
                    {
                        // Example: with three panels found, index 2 is pushed up and indices 1 and
                        // 0 fade out at once.
                        for (var i = pickupPanels.Length - 1; i >= 0; i--)
                        {
                            if (i == pickupPanels.Length - 1)
                            {
                                pickupPanels[i].PushOver();
                            }
                            else
                            {
                                pickupPanels[i].FadeOutImmediate();
                            }
                        }
                    }

                    // SetItem runs right after creation, before Unity calls the new panel's Start,
                    // so Start already sees the cards.
                    var instance = LevelPrefabs.CreateInstance<GamePickupPanel>("GameScene/UI", container.transform);
                    instance.SetItem(equip, item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void SetItem(GameCardEquipment equip, GameCardItem item)
        {
            Equip = equip;
            Item = item;
        }

        private void Start()
        {
            try
            {
                InitItem();
                Init();
                FadeIn();

                // The 0.6 equals FadeInTime plus FadeOutTime, and 0.5 is added as margin.
                // Equipment is destroyed after 0.6 + 2.5 + 0.5 = 3.6 s, items after 2.6 s.
                Destroy(gameObject, 0.6f + (Equip == null ? DisplayTimeItem : DisplayTimeEquip) + 0.5f);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        private void InitItem()
        {
            // All three texts are hidden first, then only the ones that apply are shown.
            SetActive(txtItemName, false);

            SetActive(txtEquipName, false);
            SetActive(txtEquipDesc, false);

            if (Equip != null)
            {
                string primaryAttributeTip = CardsHelper.GetEquipPrimaryAttributeDesc(Equip);
                // With a primary-attribute description the name and description go on two lines;
                // without one, the name uses the single item-name line.
                if (!string.IsNullOrEmpty(primaryAttributeTip))
                {
                    SetTextAndActive(txtEquipName, Equip.Name);
                    SetTextAndActive(txtEquipDesc, primaryAttributeTip);
                }
                else
                {
                    SetTextAndActive(txtItemName, Equip.Name);
                }

                // Any rarity not matched below keeps "rarity-A". Each check compares against the
                // same Rarity, so at most one of them matches.
                string sprt = "rarity-A";
                if (Equip.Rarity == XQConsts.EquipRarities.B_Uncommon) sprt = "rarity-B";
                if (Equip.Rarity == XQConsts.EquipRarities.C_Rare) sprt = "rarity-C";
                if (Equip.Rarity == XQConsts.EquipRarities.D_Heroic) sprt = "rarity-D";
                if (Equip.Rarity == XQConsts.EquipRarities.E_Legendary) sprt = "rarity-E";
                if (Equip.Rarity == XQConsts.EquipRarities.F_Unique) sprt = "rarity-F";
                iconRarity.sprite = Resources.Load<Sprite>("Icons/Rarity/" + sprt);

                icon.sprite = LevelPrefabs.GetEquipmentIcon(Equip);
                SetActive(iconUnidentified, Equip.IsUnidentified);
            }
            else
            {
                // This branch expects Item to be non-null. If both cards are null, the exception
                // is caught and logged in Start.
                SetTextAndActive(txtItemName, Item.Name);

                SetActive(iconRarity, false);

                icon.sprite = LevelPrefabs.GetItemIcon(Item);
                SetActive(iconUnidentified, false);
            }
        }

        /// <summary>
        /// Ratio of screen size to canvas reference resolution. Example: a 1920x1080 screen over a
        /// 960x540 reference gives (2, 2). Without a CanvasScaler it is (1, 1).
        /// </summary>
        private Vector2 ScreenScale
        {
            get
            {
                if (scaler != null)
                {
                    return new Vector2(Screen.width / scaler.referenceResolution.x, Screen.height / scaler.referenceResolution.y);
                }
                return Vector2.one;
            }
        }

        private void Init()
        {
            rect = GetComponent<RectTransform>();
            scaler = GetComponentInParent<CanvasScaler>();

            // Hide the panel below the screen
            var pos = rect.position;
            // Moves the panel down by its own height so the slide-in starts off screen.
            pos.y = -rect.sizeDelta.y;
            rect.position = pos;

            // adjust alpha
            var childRects = GetRects();
            // Every Graphic starts fully transparent so FadeIn can tween alpha from 0 to 1.
            foreach (var childRect in childRects)
            {
                var g = childRect.gameObject.GetComponent<Graphic>();
                if (g != null)
                {
                    var color = g.color;
                    color.a = 0f;
                    g.color = color;
                }
            }
        }

        private void FadeIn()
        {
            var rects = GetRects();
            foreach (var child in rects)
            {
                LeanTween.alpha(child, 1f, FadeInTime);
            }

            // Slides to a resting y of 10 scaled units, e.g. 20 at a vertical scale of 2, in the
            // same time as the alpha fade.
            LeanTween.moveY(rect, 10f * ScreenScale.y, FadeInTime);

            // The fade-out countdown starts together with the fade-in, so the display time
            // includes the fade-in.
            StartPausableCoroutine(FadeoutDelayed(Equip == null ? DisplayTimeItem : DisplayTimeEquip));
        }

        public void FadeOutImmediate()
        {
            // A zero delay starts the fade at once. The Destroy already scheduled in Start still
            // removes the object later.
            StartPausableCoroutine(FadeoutDelayed(0));
        }

        private IEnumerator FadeoutDelayed(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            var rects = GetRects();
            foreach (var child in rects)
            {
                LeanTween.alpha(child, 0, FadeOutTime);
            }
            yield return new WaitForSeconds(FadeOutTime);
            // The panel is deactivated rather than destroyed. GetComponentsInChildren skips
            // inactive objects by default, so later DisplayPickup calls ignore faded panels.
            gameObject.SetActive(false);
        }

        public void PushOver()
        {
            try
            {
                // reset origin pos
                var pos = rect.position;
                // Resets to the resting y first, so a panel still sliding in starts the push from
                // its final position.
                pos.y = 10f * ScreenScale.y; // reset y
                rect.position = pos;

                // Example: a height of 80 at scale 1 moves the panel up by 90, from y 10 to y 100.
                float yOffset = rect.sizeDelta.y + 10f * ScreenScale.y;

                // push over
                LeanTween.moveY(rect, rect.position.y + yOffset, FadeInTime);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        /// <summary>
        /// Includes hidden texts as well, so the alpha tweens cover whichever elements are shown.
        /// </summary>
        private RectTransform[] GetRects()
        {
            return new[]{
                bgImage.rectTransform,
                bgOverlay.rectTransform,
                iconDefaultBg.rectTransform,
                icon.rectTransform,
                iconRarity.rectTransform,
                iconFrame.rectTransform,
                txtEquipName.rectTransform,
                txtEquipDesc.rectTransform,
                txtItemName.rectTransform
            };
        }
    }
}
