/*
 * Shows the details of one selected spell card for the current hero: name, level, mana cost or
 * cooldown, icon, the current and next-level descriptions, the requirements, a learn button and a
 * picker for the spell's button binding. SetCurrentHero has to be called before SetCurrentItem,
 * because the learn check and the binding methods all read currentHero without checking it for
 * null. SetCurrentItem fills the texts first and then calls IsLearnEnabled. That call sets three
 * flags, and the flags decide which requirement message is shown. BtnBindingClicked builds
 * numbered binding buttons, and clicking one of them swaps numbers between spells. The same change
 * is copied into the tree panel's list of spells.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    #region SpellDetailsPanel

    public class SpellDetailsPanel : BaseUI
    {
        #region Events

        public delegate void ButtonLearnClickedDelegate(GameCardSpell item);
        /// <summary>
        /// Raised by BtnLearnClicked with the card to learn. That is the next-level card when Item
        /// is already equipped, and Item itself when it is not.
        /// </summary>
        public event ButtonLearnClickedDelegate ButtonLearnClicked;
        #endregion

        #region Properties

        /// <summary>
        /// The spell shown now, set by SetCurrentItem. The binding and learn methods read it
        /// without checking for null, so they only work after a non-null spell has been shown.
        /// </summary>
        public GameCardSpell Item;

        //UI fields
        public Text txtHeaderTitle;
        public Text txtItemName;
        public Text txtLevel;
        public Image imgItemIcon;
        public Text txtManaCost;
        public Text txtCooldown;
        public Text txtPassiveLabel;
        public Text txtToggleLabel;
        public GameObject SpellLabelDescNext;
        public Text txtSpellDescCurr;
        public Text txtSpellDescNext;
        public Transform spellRequirementsPanel;
        public Text txtSpellRequirements;
        public Text txtSpellMaxLevel;
        public Text txtSpellRequirePrevSpell;
        public Text txtButtonLearn;
        public Button btnLearn;

        public Button btnBinding;
        public GameObject GridBindings;
        public GameObject ButtonBindingsPrefab;
        #endregion

        #region Variables

        private Hero currentHero;
        /// <summary>
        /// The caller's list of tree spells, kept as a reference. When a binding changes, the
        /// list's entries are found by SpellType and given the new number, so the tree's copies
        /// match the hero's spells. May be null, in which case that step is skipped.
        /// </summary>
        private List<GameCardSpell> treePanelSpells;
        #endregion

        #region Public Methods

        public void SetCurrentHero(Hero hero)
        {
            currentHero = hero;
        }
        /// <summary>
        /// A null spell hides the panel. Any exception is logged and not rethrown, so the panel can
        /// be left partly updated.
        /// </summary>
        public void SetCurrentItem(List<GameCardSpell> treePanelSpells, GameCardSpell spell)
        {
            try
            {
                this.treePanelSpells = treePanelSpells;
                Item = spell;

                if (spell != null)
                {
                    // A null result means the spell has no further level. It drives both the
                    // next-level description and the max-level state in IsLearnEnabled.
                    var nextLevel = CardsHelper.GetSpellNextLevel(spell);

                    gameObject.SetActive(true);

                    //Header
                    SetText(txtHeaderTitle, XRes.GetString("spellDetailsTitle"));
                    SetText(txtItemName, spell.Name);                    
                    SetText(txtLevel, XRes.GetString("spellLevel") + " " + spell.SpellLevel);
                    
                    //Header - costs
                    SetActive(txtManaCost, false);
                    SetActive(txtPassiveLabel, false);
                    SetActive(txtToggleLabel, false);
                    SetActive(txtCooldown, false);

                    if (spell.IsPassive)
                        SetActive(txtPassiveLabel, true);
                    else if (spell.IsToggle)
                    {
                        SetTextAndActive(txtManaCost,
                            CardsHelper.GetStatsText(XRes.GetString("spellMagicCost") + ":", spell.MagicCost.ToString(), true));

                        SetActive(txtToggleLabel, true);
                    }
                    else
                    {
                        SetTextAndActive(txtManaCost,
                            CardsHelper.GetStatsText(XRes.GetString("spellMagicCost") + ":", spell.MagicCost.ToString(), true));

                        SetTextAndActive(txtCooldown,
                            CardsHelper.GetStatsText(XRes.GetString("spellCooldown") + ":", spell.CooldownTime.ToString() + "s", true));
                    }

                    //Icon
                    if (imgItemIcon != null)
                    {
                        // Checked against null because the icon image may not be assigned on this
                        // panel.
                        imgItemIcon.sprite = LevelPrefabs.GetSpellIcon(spell);
                    }

                    //Description Current
                    SetText(txtSpellDescCurr, spell.Description);

                    //Description For Next Level
                    if (spell.IsEquipped && nextLevel != null)
                    {
                        // The next-level text is shown only for a spell the hero has learned and
                        // that still has a further level.
                        SetActive(SpellLabelDescNext, true);
                        SetActive(txtSpellDescNext, true);
                        SetText(txtSpellDescNext, nextLevel.NextLevelDescription);
                    }
                    else
                    {
                        SetActive(SpellLabelDescNext, false);
                        SetActive(txtSpellDescNext, false);
                    }

                    //Requirements
                    if (spell.IsEquipped)
                    {
                        //Next Level
                        if (nextLevel != null)
                        {
                            // For a learned spell, the requirement and button texts describe the
                            // next level. At max level both texts keep their previous content, but
                            // the max-level state below hides the requirement text and the learn
                            // button.
                            SetText(txtSpellRequirements, XRes.GetString("spellRequiredLevel") + " " + nextLevel.MinHeroLevel);
                            SetText(txtButtonLearn, XRes.GetString("spellLearnLevel") + " " + nextLevel.SpellLevel);
                        }
                    }
                    else
                    {
                        // For a spell not yet learned, the texts use the spell's own minimum hero
                        // level and spell level.
                        SetText(txtSpellRequirements, XRes.GetString("spellRequiredLevel") + " " + spell.MinHeroLevel);
                        SetText(txtButtonLearn, XRes.GetString("spellLearnLevel") + " " + spell.SpellLevel);
                    }

                    //BUTTON BINDING
                    SetActive(GridBindings, false);

                    // Only learned, non-passive spells can be bound to a button. The picker grid
                    // is closed every time a spell is shown.
                    if (spell.IsEquipped && !spell.IsPassive)
                    {
                        SetActive(btnBinding, true);
                        UpdateBinding();
                    }
                    else
                    {
                        SetActive(btnBinding, false);
                    }

                    //LEARN STATE
                    bool isRequirementOk = false;
                    bool isMaxReached = false;
                    bool isPrevSpellRequired = false;

                    // IsLearnEnabled can also write the previous-spell text before returning.
                    var isLearnEnabled = IsLearnEnabled(out isRequirementOk, out isMaxReached, out isPrevSpellRequired);

                    SetActive(btnLearn, isLearnEnabled);

                    // The messages are chosen in order of priority: max level first, then a
                    // missing previous spell, then a hero level that is too low. When the level
                    // requirement is met, the panel is hidden even if the hero has no spell
                    // points; only the learn button shows that case.
                    if (isMaxReached)
                    {
                        SetActive(spellRequirementsPanel, true);
                        SetActive(txtSpellRequirements, false);
                        SetActive(txtSpellMaxLevel, true);
                        SetActive(txtSpellRequirePrevSpell, false);
                    }
                    else if (isPrevSpellRequired)
                    {
                        SetActive(spellRequirementsPanel, true);
                        SetActive(txtSpellRequirements, false);
                        SetActive(txtSpellMaxLevel, false);
                        SetActive(txtSpellRequirePrevSpell, true);
                    }
                    else
                    {
                        if (!isRequirementOk)
                        {
                            SetActive(spellRequirementsPanel, true);
                            SetActive(txtSpellRequirements, true);
                            SetActive(txtSpellMaxLevel, false);
                            SetActive(txtSpellRequirePrevSpell, false);
                        }
                        else
                        {
                            SetActive(spellRequirementsPanel, false);
                        }
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Binding numbers start at 1, so zero or less is shown as "--". The picker grid is also
        /// closed here, which hides it after each pick.
        /// </summary>
        private void UpdateBinding()
        {
            if (Item.ButtonBinding > 0)
                btnBinding.GetComponentInChildren<Text>().text = Item.ButtonBinding.ToString();
            else
                btnBinding.GetComponentInChildren<Text>().text = "--";

            SetActive(GridBindings, false);

        }

        /// <summary>
        /// Rebuilds the picker with one button for each non-passive hero spell, numbered from 1.
        /// For example, three active spells give buttons 1, 2 and 3. The grid is shown only when
        /// there is at least one button.
        /// </summary>
        private void OpenBindings()
        {
            UIHelper.DestroyChildren(GridBindings.transform);

            //Get existent bindings
            var spells = currentHero.Spells.Where(x => !x.IsPassive).ToList();

            for (int i = 0; i < spells.Count; i++)
            {
                //Create buttons for bindings
                var btnBinding = GameObject.Instantiate(ButtonBindingsPrefab).GetComponent<Button>();
                // Declared inside the loop, so each click handler captures its own number and not
                // the final loop value.
                var number = i + 1;
                btnBinding.GetComponentInChildren<Text>().text = number.ToString();
                btnBinding.transform.SetParent(GridBindings.transform);
                btnBinding.transform.localScale = new Vector3(1, 1, 1);

                //Button binding clicked
                btnBinding.onClick.RemoveAllListeners();
                // Clears any listeners added at runtime so that a click runs only this handler.
                btnBinding.onClick.AddListener(() =>
                {
                    OnSpellBindingClicked(number);
                });
            }

            SetActive(GridBindings, spells.Count > 0);
        }

        /// <summary>
        /// Swaps binding numbers. If Item holds 2 and the user picks 3, which spell B already
        /// holds, then B gets 2 and Item gets 3. If Item had 0, B becomes unbound. If no spell
        /// holds the number, Item simply takes it.
        /// </summary>
        private void OnSpellBindingClicked(int bindingNumber)
        {
            //Replace binding - if exists
            var oldBinding = Item.ButtonBinding;

            var itemWithNewBinding = currentHero.Spells
                .Where(x => !x.IsPassive && x.ButtonBinding == bindingNumber).FirstOrDefault();

            if (itemWithNewBinding != null)
            {
                // The spell that held the chosen number takes Item's old number.
                itemWithNewBinding.ButtonBinding = oldBinding;

                if (treePanelSpells != null)
                {
                    var itemForState = treePanelSpells
                        .Where(x => x.SpellType == itemWithNewBinding.SpellType).FirstOrDefault();

                    if (itemForState != null)
                        itemForState.ButtonBinding = itemWithNewBinding.ButtonBinding;
                }
            }

            //Update current item
            Item.ButtonBinding = bindingNumber;

            // Item and the hero's entry for the same spell are matched by SpellType. Both are
            // updated, and then the tree list, so every copy shows the new number.
            var heroSpell = currentHero.Spells.Where(x => x.SpellType == Item.SpellType).FirstOrDefault();

            if (heroSpell != null)
            {
                heroSpell.ButtonBinding = bindingNumber;

                if (treePanelSpells != null)
                {
                    var itemForState = treePanelSpells
                        .Where(x => x.SpellType == heroSpell.SpellType).FirstOrDefault();

                    if (itemForState != null)
                        itemForState.ButtonBinding = heroSpell.ButtonBinding;
                }
            }

            UpdateBinding();
        }

        /// <summary>
        /// Resets all three flags, then returns true only if the level requirement is met, any
        /// previous-spell dependency is met, and the hero has at least one spell point. For a
        /// learned spell, the hero's level is compared with the next level's minimum. With no next
        /// level it sets isMaxReached and returns early.
        /// </summary>
        private bool IsLearnEnabled(out bool isRequirementOk, out bool isMaxReached, out bool isPrevSpellRequired)
        {
            isRequirementOk = false;
            isMaxReached = false;
            isPrevSpellRequired = false;

            if (Item.IsEquipped)
            {
                var nextLevel = CardsHelper.GetSpellNextLevel(Item);

                if (nextLevel != null)
                {
                    if (currentHero.CharLevel >= nextLevel.MinHeroLevel)
                        isRequirementOk = true;
                }
                else
                {
                    isMaxReached = true;
                    return false;
                }
            }
            else if (currentHero.CharLevel >= Item.MinHeroLevel)
                isRequirementOk = true;

            //Check if exists dependency of previous spell
            if (!Item.IgnoreDependency && Item.TreeRow > 1 && currentHero.Spells
                .Where(x => x.SpellCategory == Item.SpellCategory && x.TreeCol == Item.TreeCol && x.TreeRow == Item.TreeRow - 1).Count() <= 0)
            {
                // Reached when the spell sits below row 1, does not ignore dependencies, and the
                // hero lacks the spell directly above it in the same category and column. For
                // example, a spell at row 3, column 2 needs the hero's spell at row 2, column 2.
                // The missing spell's name comes from the full category tree, or "???" if it is
                // not found.
                var heidSpellsOfThisCategory = CardsHelper.GetHeroSpellTree(currentHero, Item.SpellCategory);

                var prevItem = heidSpellsOfThisCategory
                    .Where(x => x.TreeCol == Item.TreeCol && x.TreeRow == Item.TreeRow - 1).FirstOrDefault();

                txtSpellRequirePrevSpell.text = XRes.GetString("spellRequirePrevSpell") + " " + (prevItem == null ? "???" : prevItem.Name);
                isPrevSpellRequired = true;

                return false;
            }

            // Checked after the dependency, so the dependency message takes precedence. Having no
            // points disables learning but sets no flag, so no requirement message explains it.
            if (currentHero.AvailableSpellPoints < 1)
                return false;

            return isRequirementOk;
        }

        #endregion

        #region Button Click

        /// <summary>
        /// Does nothing when there are no subscribers. For a learned spell at max level the next
        /// level is null, so no event is raised.
        /// </summary>
        public void BtnLearnClicked()
        {
            if (ButtonLearnClicked != null)
            {
                GameCardSpell selectedItem = null;

                if (Item.IsEquipped)
                    selectedItem = CardsHelper.GetSpellNextLevel(Item);
                else
                    selectedItem = Item;

                if (selectedItem != null)
                    ButtonLearnClicked(selectedItem);
            }
        }

        /// <summary>
        /// Exceptions from building the picker, such as no hero having been set, are logged and not
        /// rethrown.
        /// </summary>
        public void BtnBindingClicked()
        {
            try
            {
                OpenBindings();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        #endregion
    }

    #endregion
}
