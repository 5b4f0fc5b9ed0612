/*
 * Lets the player browse a hero's spell tree by category and learn spells after a confirmation.
 * SetCurrentHero rebuilds the category toggles, selecting the first, and then loads that
 * category's tree into treePanel and detailsPanel. Category clicks change selectedCategory and
 * reload the tree. Tree selections update the details panel. The details panel's learn button
 * opens a confirm dialog through parentScene, so SetParent must run first. confirmingSpell and
 * confirmDlg carry the pending spell across the dialog. Its close handler equips the spell, spends
 * a point, plays a sound and reloads, and then clears that state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HeroDetailsSpellsPanel : BaseUI
    {
        public GameObject categoriesGrid;
        public GameObject categoryPrefab;
        public SpellsTreePanel treePanel;
        public SpellDetailsPanel detailsPanel;

        private Hero currentHero;
        private List<GameCardSpell> spells;
        private List<XQConsts.SpellCategories> categories;
        /// <summary>
        /// Holds the enum's default value until LoadSpellCategories picks the first category or a
        /// toggle is clicked.
        /// </summary>
        private XQConsts.SpellCategories selectedCategory;
        private List<SpellCategoryToggle> categoriesPanels;
        /// <summary>
        /// Non-null only while a learn dialog is pending; the close handler resets it, and
        /// IsDialogOpen reads it.
        /// </summary>
        private ConfirmDialog confirmDlg;
        private GameCardSpell confirmingSpell;

        private BaseUIScene parentScene;

        private void Awake()
        {
            IniUI();
        }

        private void IniUI()
        {
            try
            {
                // Failures while wiring these events are only logged at debug level.
                detailsPanel.ButtonLearnClicked += DetailsPanel_ButtonLearnClicked;
                treePanel.OnItemSelected += TreePanel_OnItemSelected;
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        public bool IsDialogOpen()
        {
            return confirmDlg != null && confirmDlg.IsOpen;
        }

        public void SetParent(BaseUIScene scene)
        {
            parentScene = scene;
        }

        public void SetCurrentHero(Hero hero)
        {
            try
            {
                currentHero = hero;
                // Categories must load first because LoadSpellTree reads the selectedCategory
                // chosen there.
                LoadSpellCategories();
                LoadSpellTree();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        private void LoadSpellCategories()
        {
            categories = CardsHelper.GetSpellCategories();
            // Old toggles are destroyed and the tracking list replaced, so repeated calls do not
            // stack toggles.
            UIHelper.DestroyChildren(categoriesGrid.transform);
            categoriesPanels = new List<SpellCategoryToggle>();

            // Despite its name, the flag becomes true once a category has been chosen, so only the
            // first toggle is selected. With no categories, selectedCategory keeps its previous
            // value.
            bool isFirst = false;
            foreach (var cat in categories)
            {
                var catToggle = Instantiate(categoryPrefab).GetComponent<SpellCategoryToggle>();
                catToggle.SetCurrentCategory(cat);
                catToggle.transform.SetParent(categoriesGrid.transform);
                // SetParent keeps world scale by default, so the local scale is reset to 1 to
                // match the grid.
                catToggle.transform.localScale = new Vector3(1, 1, 1);
                catToggle.OnItemButtonClicked += CategoryToggle_OnItemButtonClicked;

                categoriesPanels.Add(catToggle);

                // Select the first one
                if (!isFirst)
                {
                    selectedCategory = cat;
                    catToggle.IsSelected = true;
                    isFirst = true;
                }
            }
        }

        private void CategoryToggle_OnItemButtonClicked(SpellCategoryToggle toggle, XQConsts.SpellCategories category)
        {
            try
            {
                // Deselecting all toggles before selecting the clicked one keeps exactly one
                // category highlighted.
                foreach (var tg in categoriesPanels)
                {
                    tg.IsSelected = false;
                }

                selectedCategory = category;
                toggle.IsSelected = true;
                LoadSpellTree();
            }
            catch (Exception ex)
            {
                Debug.LogError("Error: " + ex);
            }
        }

        private void LoadSpellTree()
        {
            spells = CardsHelper.GetHeroSpellTree(currentHero, selectedCategory);

            // The details panel is reset with no current item; a later tree selection supplies one
            // through TreePanel_OnItemSelected.
            detailsPanel.SetCurrentHero(currentHero);
            detailsPanel.SetCurrentItem(spells, null);

            treePanel.SetItems(selectedCategory, spells);
            treePanel.SelectFirstItem();
            treePanel.SetAvailableSkillPoints(currentHero.AvailableSpellPoints);
        }

        private void TreePanel_OnItemSelected(GameCardSpell item)
        {
            detailsPanel.SetCurrentItem(spells, item);
        }

        private void DetailsPanel_ButtonLearnClicked(GameCardSpell spell)
        {
            try
            {
                confirmingSpell = spell;
                // A new dialog is created for each click, and its close handler is attached before
                // Show.
                confirmDlg = parentScene.CreateConfirmDialog(XRes.GetString("stdDialogTitle"), GetConfirmLearnMessage(spell), BaseUIScene.ConfirmDialogSizes.Medium);
                confirmDlg.ConfirmDialogClosed += DlgLearn_ConfirmDialogClosed;
                confirmDlg.Show();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        private string GetConfirmLearnMessage(GameCardSpell spell)
        {
            // Builds "<heroesConfirmSpell>:", a line break, then "<name>, <spellLevel> <level>?",
            // for example a level 3 spell ends with " 3?".
            string s = XRes.GetString("heroesConfirmSpell") + ":";
            s += System.Environment.NewLine;
            s += spell.Name + ", ";
            s += XRes.GetString("spellLevel") + " " + spell.SpellLevel + "?";
            return s;
        }

        private void DlgLearn_ConfirmDialogClosed(ConfirmDialog dlg, bool result)
        {
            try
            {
                // A cancelled dialog gives a false result and skips straight to cleanup.
                if (result && confirmingSpell != null)
                {
                    currentHero.EquipSpell(confirmingSpell);

                    // Update available skill points
                    currentHero.AvailableSpellPoints--;

                    // SFX
                    PlaySfxFromParent("General/LearnSpell");

                    // The tree is reloaded to show the learned state, then the learned spell is
                    // reselected in place of the first item LoadSpellTree picked.
                    LoadSpellTree();
                    treePanel.SelectItem(confirmingSpell);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
            finally
            {
                // Runs whether learning succeeded, was cancelled or threw, so IsDialogOpen returns
                // false afterwards and each dialog is destroyed once.
                confirmingSpell = null;
                confirmDlg = null;
                parentScene.DestroyDialog(dlg);
            }
        }

        public void ButtonRespecSkillsClicked()
        {

        }
    }
}
