/*
 * Drives the in-game action HUD. InitGUI finds the touch buttons, counters and level-up badges by
 * child name once in Awake. After that, each frame turns ControlFreak2 button presses into the
 * panel's C# events and refreshes spell cooldown visuals. Spell buttons come from a fixed pool of
 * eight: InitSpellButtons shows those bound to a castable spell, lays them out on an arc around
 * the attack button, and records each spell's list position in the animator's CustomIndex so
 * UpdateSpellButtons can find that spell again. Counter text and level badges are only redrawn
 * when HeroInventoryUpdated, HeroLevelUpdated or UpdateUI is called; Update does not poll them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using ControlFreak2;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameActionsPanel : MonoBehaviour
    {
        public delegate void ActionDelegate();
        /// <summary>
        /// Filled by InitGUI in order, so index i holds the button named BtnCast(i+1);
        /// SpellButtonsAnimators runs parallel to it, with the same index belonging to the same
        /// button.
        /// </summary>
        [HideInInspector]
        public List<TouchButton> SpellButtons;
        [HideInInspector]
        public List<TouchButtonAnimatorExtended> SpellButtonsAnimators;

        /// <summary>
        /// Static and assigned in Awake, so it refers to whichever panel woke last.
        /// </summary>
        public static GameActionsPanel Instance;

        protected InputRig rig;
        protected Canvas rigCanvas;
        protected EventSystem eventSystem;
        protected GamepadManager padManager;

        protected TouchButton btnAttack;
        protected TouchButton btnRoll;
        protected TouchButton btnInventory;
        protected TouchButton btnHeroManagement;
        protected TouchButton btnPotionHP;
        protected TouchButton btnPotionMP;
        protected TouchButton btnPause;

        protected Image imgLevelUp;
        protected Image imgLevelUpSkills;

        protected Text txtInventoryCount;
        protected Text txtPotionHPCount;
        protected Text txtPotionMPCount;

        /// <summary>
        /// Spell list from the most recent InitSpellButtons; the CustomIndex values stored on the
        /// animators index into it, and it stays null until that method first runs, which
        /// UpdateSpellButtons checks for.
        /// </summary>
        private List<GameCardSpell> spells;

        /// <summary>
        /// Raised from Update only on the frame the matching input goes down, and only when
        /// something is subscribed.
        /// </summary>
        public event ActionDelegate OpenInventoryClicked;
        public event ActionDelegate QuickHpPotionClicked;
        public event ActionDelegate QuickMpPotionClicked;
        public event ActionDelegate HeroManagementClicked;
        public event ActionDelegate PauseClicked;

        /// <summary>
        /// Instance and all widget fields are set here, before Start, because Start already reads
        /// the counters and buttons.
        /// </summary>
        void Awake()
        {
            Instance = this;
            InitGUI();
        }

        // Use this for initialization
        void Start()
        {
            // Spell buttons are not laid out here; that happens only through UpdateUI or
            // SetActionsEnabled(true).
            UpdateInventoryCounters();
            UpdatedLevelUp();
            EnableUI();
        }

        private void EnableUI()
        {
            // Tutorial mode only hides these two buttons; a later SetActionsEnabled(true)
            // reactivates btnRoll but not btnHeroManagement.
            if (XQContext.IsTutorial)
            {
                btnHeroManagement.gameObject.SetActive(false);
                btnRoll.gameObject.SetActive(false);
            }
        }

        void Destroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Pause and hero management are left untouched. Disabling hides all eight spell buttons,
        /// while enabling reruns the full layout, so only spells that currently have a binding
        /// reappear instead of all eight.
        /// </summary>
        public void SetActionsEnabled(bool enabled)
        {
            btnAttack.gameObject.SetActive(enabled);
            btnInventory.gameObject.SetActive(enabled);
            btnPotionHP.gameObject.SetActive(enabled);
            btnPotionMP.gameObject.SetActive(enabled);
            btnRoll.gameObject.SetActive(enabled);
            if (SpellButtons != null)
            {
                if (!enabled)
                {
                    foreach (TouchButton btn in SpellButtons)
                    {
                        btn.gameObject.SetActive(enabled);
                    }
                }
                else
                {
                    InitSpellButtons();
                }
            }
        }

        private void InitGUI()
        {

            // Each lookup throws if the named child or component is missing; the remaining
            // assignments are then skipped and the exception is only logged, so fields after the
            // failing one stay unassigned.
            try
            {

                rig = GetComponentInChildren<InputRig>(true);
                rigCanvas = rig.gameObject.GetComponentInChildren<Canvas>(true);
                eventSystem = GetComponentInChildren<EventSystem>(true);
                padManager = GetComponentInChildren<GamepadManager>(true);
                btnAttack = gameObject.FindByName("BtnAttack").GetComponent<TouchButton>();
                btnRoll = gameObject.FindByName("BtnRoll").GetComponent<TouchButton>();
                btnPause = gameObject.FindByName("BtnPause").GetComponent<TouchButton>();
                btnInventory = gameObject.FindByName("BtnInventory").GetComponent<TouchButton>();
                btnHeroManagement = gameObject.FindByName("BtnHeroManagement").GetComponent<TouchButton>();
                btnPotionHP = gameObject.FindByName("BtnPotionHP").GetComponent<TouchButton>();
                btnPotionMP = gameObject.FindByName("BtnPotionMP").GetComponent<TouchButton>();

                txtInventoryCount = gameObject.FindByName("TxtInventoryCount").GetComponent<Text>();
                txtPotionHPCount = gameObject.FindByName("TxtPotionHPCount").GetComponent<Text>();
                txtPotionMPCount = gameObject.FindByName("TxtPotionMPCount").GetComponent<Text>();
                imgLevelUp = gameObject.FindByName("ImgLevelUp").GetComponent<Image>();
                imgLevelUpSkills = gameObject.FindByName("ImgLevelUpSkills").GetComponent<Image>();


                SpellButtons = new List<TouchButton>();
                SpellButtonsAnimators = new List<TouchButtonAnimatorExtended>();
                // The loop runs from 1 to 8 inclusive, creating eight entries. Each animator is
                // taken from its own button's children, so both lists always share indices.
                for (int i = 1; i <= 8; i++)
                {
                    TouchButton btn = gameObject.FindByName("BtnCast" + i).GetComponent<TouchButton>();
                    TouchButtonAnimatorExtended btnAnimator = btn.gameObject.GetComponentInChildren<TouchButtonAnimatorExtended>();
                    SpellButtons.Add(btn);
                    SpellButtonsAnimators.Add(btnAnimator);
                }

            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex);
            }

        }

        public void UpdateUI()
        {
            InitSpellButtons();
            UpdateInventoryCounters();
            UpdatedLevelUp();
        }

        /// <summary>
        /// Hides every spell button, reloads the castable spells, picks arc constants for the spell
        /// count, activates the buttons named by each spell's ButtonBinding, then places the active
        /// buttons along the arc.
        /// </summary>
        private void InitSpellButtons()
        {
            foreach (TouchButton touch in SpellButtons)
            {
                touch.gameObject.SetActive(false);
            }

            spells = XQContext.Hero.GetSpellsCastableInGame();
            int spellsCount = spells.Count;
            if (spellsCount > 0)
            {
                float angle = 0;
                float angleBetweenSpells = 0f;
                float diameterSpellTouch = 0f;
                float extraOffset = 5f;
                // Each branch sets a start angle in degrees, a negative step (so later buttons
                // move clockwise), a button diameter and an extra gap. Counts 1 and 2 share the
                // same values, and counts of 5 or more keep the default gap of 5.
                if (spellsCount == 1)
                {
                    angleBetweenSpells = -60f;
                    angle = 190f;
                    diameterSpellTouch = 82f;
                    extraOffset = 16f;
                }
                else if (spellsCount == 2)
                {
                    angleBetweenSpells = -60f;
                    angle = 190f;
                    diameterSpellTouch = 82f;
                    extraOffset = 16f;
                }
                else if (spellsCount == 3)
                {
                    angleBetweenSpells = -60f;
                    angle = 210f;
                    diameterSpellTouch = 78f;
                    extraOffset = 12f;
                }
                else if (spellsCount == 4)
                {
                    angleBetweenSpells = -50f;
                    angle = 220f;
                    diameterSpellTouch = 72f;
                    extraOffset = 8f;
                }
                else if (spellsCount == 5)
                {
                    angleBetweenSpells = -45f;
                    angle = 230f;
                    diameterSpellTouch = 66f;
                }
                else if (spellsCount == 6)
                {
                    angleBetweenSpells = -40f;
                    angle = 235f;
                    diameterSpellTouch = 64f;
                }
                else if (spellsCount == 7)
                {
                    angleBetweenSpells = -35f;
                    angle = 240f;
                    diameterSpellTouch = 62f;
                }
                else if (spellsCount >= 8)
                {
                    angleBetweenSpells = -34f;
                    angle = 255f;
                    diameterSpellTouch = 58f;
                }

                float scale = rigCanvas.scaleFactor;
                // 1.4142 is √2, so this is half the diagonal of the square button. For example, 3
                // spells with diameter 78 give 78 × 1.4142 / 2 ≈ 55.15, plus the gap of 12 gives
                // 67.15.
                float diagonalSize = (diameterSpellTouch * 1.4142f) / 2f;
                diagonalSize = diagonalSize + extraOffset;

                RectTransform btnAttackRectTransform = btnAttack.gameObject.GetComponent<RectTransform>();
                // The radius is the attack button's half-width plus that diagonal; a 120-wide
                // attack button gives 60 + 67.15 = 127.15. It is multiplied by scaleFactor because
                // sizeDelta is in unscaled canvas units, while the positions set below go through
                // transform.position.
                float distanceFromCenterAttack = btnAttackRectTransform.sizeDelta.x / 2f + diagonalSize;
                distanceFromCenterAttack *= scale;

                for (int spellIndex = 0; spellIndex < spellsCount; spellIndex++)
                {
                    GameCardSpell spell = spells[spellIndex];
                    int bBinding = spell.ButtonBinding;
                    // ButtonBinding is 1-based. A binding of 0 or above 8 leaves the spell without
                    // a button, though it still counts toward spellsCount and therefore affects
                    // the arc constants.
                    int buttonId = bBinding - 1;


                    if (buttonId >= 0 && buttonId < SpellButtons.Count)
                    {
                        TouchButton touchT = SpellButtons[buttonId];
                        touchT.gameObject.SetActive(true);

                        TouchButtonAnimatorExtended buttonAnimator = SpellButtonsAnimators[buttonId];

                        buttonAnimator.SetImage(LevelPrefabs.GetSpellIcon(spell));
                        // Records the spell's position in spells, not the binding, so
                        // UpdateSpellButtons can map this button back to its spell.
                        buttonAnimator.CustomIndex = spellIndex;

                    }
                }

                Vector3 centerPosition = btnAttack.transform.position;

                // Angles are handed out in button order, not spell order, and inactive buttons are
                // skipped, so the arc has no gaps; with 3 spells the buttons sit at 210°, 150° and
                // 90°.
                for (int i = 0; i < SpellButtons.Count; i++)
                {
                    TouchButton btn = SpellButtons[i];
                    if (btn.gameObject.activeSelf)
                    {
                        RectTransform btnRectTransform = btn.gameObject.GetComponent<RectTransform>();
                        btnRectTransform.sizeDelta = new Vector2(diameterSpellTouch, diameterSpellTouch);
                        Vector3 newPosition = CalculateSpellButtonPosition(centerPosition, distanceFromCenterAttack, angle);
                        btn.transform.position = newPosition;

                        btn.InvalidateHierarchy();

                        angle += angleBetweenSpells;
                    }
                }
            }
            // Runs even with no spells, so enabled and cooldown state is correct right after a
            // layout instead of waiting for the next Update.
            UpdateSpellButtons();
        }

        /// <summary>
        /// Called every frame from Update. For each active spell button it greys the button out
        /// when the hero lacks magic. While a cooldown is running and the spell is affordable, it
        /// also forces the disabled look and shows the remaining fraction.
        /// </summary>
        private void UpdateSpellButtons()
        {
            for (int i = 0; i < SpellButtons.Count; i++)
            {
                if (SpellButtons[i].gameObject.activeInHierarchy)
                {
                    TouchButtonAnimatorExtended spellNotDisabled = SpellButtonsAnimators[i];

                    int index = spellNotDisabled.CustomIndex;
                    if (spells != null && index < spells.Count)
                    {
                        GameCardSpell spell = spells[index];
                        var enabled = spell.HasMagicToCast(XQContext.Hero);
                        spellNotDisabled.SetDisabled(!enabled);
                        spellNotDisabled.SetToggleActive(spell.IsToggle && spell.IsToggleActive);

                        if (spell.CurrentCooldown > 0)
                        {
                            if (enabled)
                            {
                                spellNotDisabled.SetDisabled(true);
                                if (spell.DisplayCooldownTime != 0f)
                                {
                                    // For example, CurrentCooldown 1.5 and DisplayCooldownTime 3
                                    // give a fill of 0.5; the zero check above keeps this from
                                    // dividing by zero.
                                    float cooldownDiff = spell.CurrentCooldown / spell.DisplayCooldownTime;
                                    spellNotDisabled.SetCooldownPct(cooldownDiff);
                                }
                            }

                            // Cooldown is counted down here, so it only runs down on frames when
                            // the spell's button is active in the hierarchy; clamping at 0 ends
                            // the > 0 branch.
                            spell.CurrentCooldown -= UnityEngine.Time.deltaTime;
                            if (spell.CurrentCooldown < 0) spell.CurrentCooldown = 0;

                        }
                    }

                }

            }
        }


        /// <summary>
        /// Converts polar coordinates around the center into a point: 0° points along +x and 90°
        /// along +y. The z value is always set to 0.
        /// </summary>
        private Vector3 CalculateSpellButtonPosition(Vector3 center, float distanceFromCenter, float angleDegrees)
        {
            float angleRadians = angleDegrees * Mathf.PI / 180f;
            float x = center.x + Mathf.Cos(angleRadians) * distanceFromCenter;
            float y = center.y + Mathf.Sin(angleRadians) * distanceFromCenter;
            return new Vector3(x, y, 0f);
        }

        /// <summary>
        /// Hides the whole touch canvas and gamepad manager, which is broader than
        /// SetActionsEnabled and leaves individual button states as they were.
        /// </summary>
        public void SetControlsEnabled(bool isEnabled)
        {
            rigCanvas.gameObject.SetActive(isEnabled);
            padManager.gameObject.SetActive(isEnabled);
        }

        // Update is called once per frame
        void Update()
        {
            bool isInventoryInput = CF2Input.GetButtonDown("Inventory");
            // Inventory and the two potion inputs are also gated by the live enabled properties,
            // so pressing them with nothing available raises no event; hero management and pause
            // always fire.
            if (isInventoryInput && InventoryEnabled)
            {
                if (OpenInventoryClicked != null)
                {
                    OpenInventoryClicked();
                }
            }

            bool isHeroManagementInput = CF2Input.GetButtonDown("HeroManagement");
            if (isHeroManagementInput)
            {
                if (HeroManagementClicked != null)
                {
                    HeroManagementClicked();
                }
            }

            bool isPauseGameInput = CF2Input.GetButtonDown("PauseGame");
            if (isPauseGameInput)
            {
                if (PauseClicked != null)
                {
                    PauseClicked();
                }
            }

            bool isPotionHPInput = CF2Input.GetButtonDown("QuickHP");
            if (isPotionHPInput && HPPotionsEnabled)
            {
                if (QuickHpPotionClicked != null)
                {
                    QuickHpPotionClicked();
                }
            }

            bool isPotionMPInput = CF2Input.GetButtonDown("QuickMP");
            if (isPotionMPInput && MPPotionsEnabled)
            {
                if (QuickMpPotionClicked != null)
                {
                    QuickMpPotionClicked();
                }
            }

            UpdateSpellButtons();

        }

        public void HeroInventoryUpdated()
        {
            UpdateInventoryCounters();
        }

        public void HeroLevelUpdated()
        {
            UpdatedLevelUp();
        }

        /// <summary>
        /// At most one badge shows, and stat points take priority: with 0 stat points and 2 spell
        /// points only the skills badge appears, while with any stat points only the stat badge
        /// appears.
        /// </summary>
        void UpdatedLevelUp()
        {
            try
            {
                imgLevelUp.gameObject.SetActive(XQContext.Hero.AvailableStatsPoints > 0);
                imgLevelUpSkills.gameObject.SetActive(XQContext.Hero.AvailableStatsPoints <= 0 && XQContext.Hero.AvailableSpellPoints > 0);


            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex, false);
            }

        }

        private void UpdateInventoryCounters()
        {
            try
            {
                // Shows items against capacity, such as "12/40"; GetPotionsCount(true) feeds the
                // HP counter and false feeds the MP counter.
                txtInventoryCount.text = string.Empty + XQContext.Items.Count + "/" + XQContext.Hero.GetCurrentInventorySize();
                txtPotionHPCount.text = string.Empty + XQContext.Slot.GetPotionsCount(true);
                txtPotionMPCount.text = string.Empty + XQContext.Slot.GetPotionsCount(false);

                TouchButtonSpriteAnimator btnAnimatorInv = btnInventory.GetComponentInChildren<TouchButtonSpriteAnimator>();
                // The inventory button's default and active sprite colours are reset to grey, and
                // its active scale to 1, on every counter refresh.
                btnAnimatorInv.GetStateSpriteConfig(TouchButtonSpriteAnimator.ControlState.Defaults).color = new Color(.4f, .4f, .4f);
                btnAnimatorInv.GetStateSpriteConfig(TouchButtonSpriteAnimator.ControlState.ActiveDefaults).scale = 1f;
                btnAnimatorInv.GetStateSpriteConfig(TouchButtonSpriteAnimator.ControlState.ActiveDefaults).color = new Color(.4f, .4f, .4f);

                // Buttons are greyed out when their resource count is zero, using the same checks
                // that gate input in Update.
                UIHelper.SetDisabled(btnInventory, !InventoryEnabled);
                UIHelper.SetDisabled(btnPotionHP, !HPPotionsEnabled);
                UIHelper.SetDisabled(btnPotionMP, !MPPotionsEnabled);
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex, false);
            }
        }

        /// <summary>
        /// These three properties are recomputed from XQContext on every read, with no caching.
        /// </summary>
        public bool InventoryEnabled
        {
            get
            {
                return XQContext.Items.Count > 0;
            }
        }

        public bool HPPotionsEnabled
        {
            get
            {
                return XQContext.Slot.GetPotionsCount(true) > 0;
            }
        }

        public bool MPPotionsEnabled
        {
            get
            {
                return XQContext.Slot.GetPotionsCount(false) > 0;
            }
        }
    }
}
