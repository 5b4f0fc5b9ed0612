/*
 * Debug panel component whose UI buttons call ActionButtonClicked with a number from 1 to 10, and
 * each number runs one handler. The handlers change global game state through XQConsts, XQContext
 * and GameScene.Instance: the auto-mode time scale, the hero's spell, gender and equipment, the
 * map config and the camera distance. Action6 and Action7 share the equipIdx counter, so each one
 * continues from wherever the other left it. Handlers that change the hero end with
 * GameScene.Instance.ReloadCurrentHero(). Awake destroys the panel's own GameObject as soon as it
 * wakes.
 */
using DMM;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game.Scenes;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Controllers.Weapon
{
    public class TestEnvController : MonoBehaviour
    {
        /// <summary>
        /// Optional label. ChangeHeroSize writes the new scale here only when a Text is assigned.
        /// </summary>
        public Text txtInfo;
        public GameObject tmpGo;
        /// <summary>
        /// Map mode flag for Action4. It is true after Action4 last loaded the "Fullscreen" config,
        /// and false before any toggle or after it loaded "Minimap".
        /// </summary>
        private bool fs = false;

        /// <summary>
        /// Outfit index shared by Action6 and Action7. Each call increments it before choosing a
        /// branch, and a value past a handler's last case resets it to 0. For example, three
        /// Action6 presses leave it at 3, so the next Action7 press makes it 4 and equips
        /// StaffTH18.
        /// </summary>
        private int equipIdx;

        private string[] scenesToTest = new string[] { "A1O1", "A1O1P1", "A1O1S1", "A1O3P1", "A1O2P1", "A1O2" };

        void Awake()
        {
            // Destroying the own GameObject here also removes this component, so the button
            // handlers below only run on an instance that did not go through this Awake.
            Destroy(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Dispatches on the button number. Numbers outside 1 to 10 match no branch and do nothing.
        /// </summary>
        public void ActionButtonClicked(int actionNumber)
        {
            try
            {
                if (actionNumber == 1)
                {
                    Action1();
                }
                else if (actionNumber == 2)
                {
                    Action2();
                }
                else if (actionNumber == 3)
                {
                    Action3();
                }
                else if (actionNumber == 4)
                {
                    Action4();
                }
                else if (actionNumber == 5)
                {
                    Action5();
                }
                else if (actionNumber == 6)
                {
                    Action6();
                }
                else if (actionNumber == 7)
                {
                    Action7();
                }
                else if (actionNumber == 8)
                {
                    Action8();
                }
                else if (actionNumber == 9)
                {
                    Action9();
                }
                else if (actionNumber == 10)
                {
                    Action10();
                }
            }
            catch (Exception ex)
            {
                // A handler's exception is logged and not rethrown, so the button does not
                // propagate the error. Any state the handler changed before throwing stays
                // changed, for example equipIdx already incremented in Action6.
                Debug.LogError(ex);
            }
        }

        private void Action1()
        {
            // XQConsts.AUTOMODE_TIME_SCALE is a shared static value, so the increment affects
            // every reader of it, not just this panel. It has no upper bound here.
            XQConsts.AUTOMODE_TIME_SCALE++;

            // This equips the Blizzard spell on XQContext.Slot.Hero, while the other handlers work
            // on XQContext.Hero. The reload that follows is what rebuilds the hero in the scene.
            XQContext.Slot.Hero.EquipSpell(new GameCardSpell(XQConsts.SpellCardTypes.Blizzard, 1));

            GameScene.Instance.ReloadCurrentHero();
        }

        private void Action2()
        {
            XQConsts.AUTOMODE_TIME_SCALE--;
            // Only negative values are reset, so 0 stays reachable. For example, 1 becomes 0 and
            // stays there, while the next press turns 0 into -1, which is replaced by 1.
            if (XQConsts.AUTOMODE_TIME_SCALE < 0)
            {
                XQConsts.AUTOMODE_TIME_SCALE = 1;
            }
        }

        private void Action3()
        {
            try
            {
                if (GameScene.Instance != null)
                {
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("ERROR: " + ex);
            }
        }

        private void Action4()
        {
            // GetComponentInChildren searches the GameScene object and its children and returns
            // null when no DMMap is found. In that case fs is left unchanged.
            DMMap dm = GameScene.Instance.GetComponentInChildren<DMM.DMMap>();
            if (dm != null)
            {
                // The flag flips before the config is loaded, so the first press loads
                // "Fullscreen" and the second loads "Minimap".
                fs = !fs;
                dm.LoadConfig(fs ? "Fullscreen" : "Minimap");
            }
        }

        private void Action5()
        {
            // Inverts the hero's current IsFemale value. The reload then applies the change to the
            // scene's hero.
            XQContext.Hero.SetFemale(!XQContext.Hero.IsFemale);
            GameScene.Instance.ReloadCurrentHero();
        }

        /// <summary>
        /// Passes the flag straight to the scene hero's SetBoneSize. Changing the scale is left to
        /// HeroController.
        /// </summary>
        private void ApplyHeroSize(bool big)
        {
            HeroController hero = GameScene.Instance.heroController;
            hero.SetBoneSize(big);
        }

        private void Action6()
        {
            // Incremented before the checks, so the first press after a reset equips outfit 1
            // (Chainmail). Presses 1 to 13 each equip one full outfit.
            equipIdx++;

            if (equipIdx == 1)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyChainmail, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadChainmail, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerChainmail, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsChainmail, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesChainmail, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 2)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyFighter, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadFighter, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerFighter, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsFighter, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesFighter, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 3)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyWolfArmor, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadWolfArmor, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerWolfArmor, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsWolfArmor, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesWolfArmor, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 4)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyWanderer, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadWanderer, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerWanderer, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsWanderer, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesWanderer, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 5)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyCleric, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadCleric, XQConsts.EquipRarities.A_Common), true);
                // Nothing is equipped in the Lower slot at this step. The slot entry is removed
                // instead, so a lower piece left over from an earlier outfit is not kept.
                XQContext.Hero.EquipmentSlots.Remove(XQConsts.EquipSlots.Lower);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsCleric, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesCleric, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 6)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyDarkElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadDarkElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerDarkElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsDarkElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesDarkElf, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 7)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyHighElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadHighElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerHighElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsHighElf, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesHighElf, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 8)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyLeather, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadLeather, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerLeather, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsLeather, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesLeather, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 9)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyMage, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadMage, XQConsts.EquipRarities.A_Common), true);
                // Same as the Cleric step: no Mage lower piece is equipped, and the Lower slot
                // entry is cleared.
                XQContext.Hero.EquipmentSlots.Remove(XQConsts.EquipSlots.Lower);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsMage, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesMage, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 10)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyPeasant, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadPeasant, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerPeasant, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsPeasant, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesPeasant, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 11)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyPoor1, XQConsts.EquipRarities.A_Common), true);
                // This step equips only body, lower and boots, and removes the Head and Gloves
                // slot entries. That way pieces from the previous outfit do not stay in those two
                // slots.
                XQContext.Hero.EquipmentSlots.Remove(XQConsts.EquipSlots.Head);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerPoor1, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsPoor1, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipmentSlots.Remove(XQConsts.EquipSlots.Gloves);
            }
            else if (equipIdx == 12)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyRanger, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadRanger, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerRanger, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsRanger, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesRanger, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 13)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BodyRogue, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.HeadRogue, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.LowerRogue, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.BootsRogue, XQConsts.EquipRarities.A_Common), true);
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.GlovesRogue, XQConsts.EquipRarities.A_Common), true);
            }
            else
            {
                // The 14th press lands here. It equips nothing and only resets the counter, so the
                // hero keeps the Rogue outfit until the next press restarts at Chainmail.
                equipIdx = 0;
            }
            // Runs after every branch, including the reset branch, so the hero is rebuilt even
            // when nothing changed.
            GameScene.Instance.ReloadCurrentHero();
        }

        public void Action7()
        {
            // Walks through six staff types in order. Because equipIdx is shared with Action6, the
            // starting staff depends on how far the outfit cycle had advanced.
            equipIdx++;

            if (equipIdx == 1)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH15, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 2)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH16, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 3)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH17, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 4)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH18, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 5)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH19, XQConsts.EquipRarities.A_Common), true);
            }
            else if (equipIdx == 6)
            {
                XQContext.Hero.EquipItem(new GameCardEquipment(XQConsts.EquipCardTypes.StaffTH20, XQConsts.EquipRarities.A_Common), true);
            }
            else
            {
                // Any counter value above 6 ends here, including values left by Action6. It resets
                // to 0 and equips no staff on that press.
                equipIdx = 0;
            }

            // The hero is reloaded on every press, as in Action6.
            GameScene.Instance.ReloadCurrentHero();
        }

        public void Action8()
        {
            // Steps the camera distance down by 0.5 per press. No lower limit is applied here.
            GameScene.Instance.camera.distance -= 0.5f;
        }

        public void Action9()
        {
            // Steps the camera distance up by 0.5 per press. No upper limit is applied here.
            GameScene.Instance.camera.distance += 0.5f;
        }

        public void Action10()
        {
            // Deactivating the GameObject hides the panel and stops its Unity updates. Only code
            // elsewhere that calls SetActive(true) can bring it back.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Changes the hero's visual scale by adding v to each axis, not by multiplying. For
        /// example, a scale of (1, 1, 1) with v = 0.1 becomes (1.1, 1.1, 1.1), and a negative v
        /// shrinks it by the same fixed amount.
        /// </summary>
        private void ChangeHeroSize(float v)
        {
            HeroController hero = GameScene.Instance.heroController;
            Vector3 newScale = hero.Visual.transform.localScale;
            newScale.x += v;
            newScale.y += v;
            newScale.z += v;

            hero.Visual.transform.localScale = newScale;

            if (txtInfo != null)
            {
                // Only the x component is shown, because all three axes change by the same amount.
                txtInfo.text = newScale.x.ToString();
            }
        }
    }
}
