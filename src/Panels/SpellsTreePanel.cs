/*
 * Builds the spell tree for one category as two matching GridLayoutGroups: icons in GridItems and
 * connector lines in GridLines. Each grid has one column per distinct TreeCol, and placeholders
 * fill empty cells so the two grids stay aligned. Clicking an icon, or calling SelectFirstItem or
 * SelectItem, highlights that icon and raises OnItemSelected. SetItems must run before any
 * selection, because selection reads items and allIcons.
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
using UnityEngine.UI;
using static Zenvodor.XQuestARPG1.Common.XQConsts;

namespace Zenvodor.XQuestARPG1.Panels
{

    #region SpellsTreePanel

    public class SpellsTreePanel : BaseUI
    {
        #region Events
        public delegate void OnItemSelectedDelegate(GameCardSpell item);
        /// <summary>
        /// Raised with the chosen spell after its icon has been highlighted.
        /// </summary>
        public event OnItemSelectedDelegate OnItemSelected;
        #endregion

        #region Properties
        public Text txtSkillPoints;
        public GameObject GridItems;
        public GameObject GridLines;
        public GameObject ItemPrefab;
        public GameObject LinePrefab;
        public GameObject WarningRangerPanel;
        #endregion

        #region Variables

        /// <summary>
        /// The icons created by the latest SetItems, used to clear highlights and to find the icon
        /// for a spell.
        /// </summary>
        private List<ItemSelectableIconPanel> allIcons;
        /// <summary>
        /// The caller's list, kept as a reference. Index 0 is the first spell in the caller's
        /// order, which is not necessarily the top-left icon.
        /// </summary>
        private List<GameCardSpell> items;

        #endregion

        #region Public Methods

        public void SetAvailableSkillPoints(int availableSpellPoints)
        {
            //Spell Points 
            SetTextAndActive(txtSkillPoints, availableSpellPoints.ToString());
        }

        public void SelectFirstItem()
        {
            if (items != null && items.Count > 0)
                ItemIcon_OnItemButtonClicked(items[0], 0);
        }

        /// <summary>
        /// Matches by SpellType and selects every match, so if there are duplicates the last one
        /// stays highlighted.
        /// </summary>
        public void SelectItem(GameCardSpell spell)
        {
            if (items != null && items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].SpellType == spell.SpellType)
                        ItemIcon_OnItemButtonClicked(items[i], i);
                }
            }
        }

        /// <summary>
        /// Returns null when no icon holds the given item. The caller then throws, and the error is
        /// logged.
        /// </summary>
        private ItemSelectableIconPanel GetIconByItem(GameCardSpell item)
        {
            return allIcons.Where(x => x.Item == item).FirstOrDefault();
        }

        /// <summary>
        /// Clears both grids, shows the ranger warning only for the ranger category, then fills
        /// cells row by row from 1 up to the highest TreeRow. Columns keep the order in which they
        /// first appear, not sorted order. For example, spells in columns 1 and 3 over rows 1 and 2
        /// give two columns and four item cells. Spells with TreeRow below 1 get no icon.
        /// </summary>
        public void SetItems(XQConsts.SpellCategories spellsCategory, List<GameCardSpell> items)
        {
            try
            {
                this.items = items;

                UIHelper.DestroyChildren(GridItems.transform);
                UIHelper.DestroyChildren(GridLines.transform);
                
                SetActive(WarningRangerPanel, spellsCategory == SpellCategories.ranger);
                allIcons = new List<ItemSelectableIconPanel>();

                if (items.Count > 0)
                {
                    //Columns
                    var columns = items.Select(x => x.TreeCol).Distinct().ToList();

                    //Row Count
                    var totalRows = items.Select(x => x.TreeRow).Max();

                    //For each row
                    for (int currRow = 1; currRow <= totalRows; currRow++)
                    {
                        //For each column
                        foreach (var currCol in columns)
                        {
                            // Only the first spell found for a cell is shown.
                            var item = items.Where(x => x.TreeRow == currRow && x.TreeCol == currCol).FirstOrDefault();

                            if (item != null)
                            {
                                //Item icon
                                var iconObj = GameObject.Instantiate(ItemPrefab)
                                    .GetComponent<ItemSelectableIconPanel>();

                                // Every icon is given index 0. The click handler ignores the
                                // index.
                                iconObj.SetCurrentItem(item, 0);

                                iconObj.transform.SetParent(GridItems.transform);
                                iconObj.transform.localScale = new Vector3(1, 1, 1);

                                //Click                  
                                iconObj.OnItemButtonClicked += ItemIcon_OnItemButtonClicked;

                                //Gray icon
                                iconObj.IsGrayed = !item.IsEquipped;

                                // Spells the hero has not learned are shown grayed out.
                                allIcons.Add(iconObj);

                                //Line                    
                                if (item.TreeRow > 1)
                                {
                                    // Rows after the first get a connector line, or an empty
                                    // placeholder when the spell ignores its dependency, so the
                                    // line cells match the icons below them.
                                    if (!item.IgnoreDependency)
                                    {
                                        var line = GameObject.Instantiate(LinePrefab)
                                            .GetComponent<Transform>();

                                        line.SetParent(GridLines.transform);
                                        line.localScale = new Vector3(1, 1, 1);
                                    }
                                    else
                                    {
                                        //Placeholder - at line
                                        var placeholder = new GameObject();
                                        placeholder.name = "placeholder";
                                        placeholder.AddComponent<RectTransform>();
                                        placeholder.transform.SetParent(GridLines.transform);
                                    }
                                }
                            }
                            else
                            {
                                //Placeholder - empty icon: avoid change pos of spell icons
                                var placeholder = new GameObject();
                                placeholder.name = "placeholder";
                                placeholder.AddComponent<RectTransform>();
                                placeholder.transform.SetParent(GridItems.transform);

                                //Placeholder - empty line
                                placeholder = new GameObject();
                                placeholder.name = "placeholder";
                                placeholder.AddComponent<RectTransform>();
                                placeholder.transform.SetParent(GridLines.transform);
                            }
                        }
                    }

                    //Change columns number based on Items
                    var gridItems = GridItems.GetComponent<GridLayoutGroup>();
                    // A fixed column count equal to the number of distinct columns makes each row
                    // wrap in the right place.
                    gridItems.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    gridItems.constraintCount = columns.Count;

                    var gridLines = GridLines.GetComponent<GridLayoutGroup>();
                    gridLines.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    gridLines.constraintCount = columns.Count;

                    // On 4:3 screens both grids get 30 by 20 spacing. Otherwise the spacing set on
                    // the prefab is kept.
                    if (XQContext.IsScreen43)
                    {
                        gridItems.spacing = new Vector2(30, 20);
                        gridLines.spacing = new Vector2(30, 20);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(ex);
            }
        }

        /// <summary>
        /// Casts the card to GameCardSpell, clears every highlight and then highlights the matching
        /// icon. Errors go to the Unity console rather than to LogHelper.
        /// </summary>
        private void ItemIcon_OnItemButtonClicked(GameCard item, int itemIdx)
        {
            try
            {
                GameCardSpell spell = (GameCardSpell)item;

                foreach (ItemSelectableIconPanel icon in allIcons)
                    icon.IsSelected = false;

                //Highlight item
                var currentLine = GetIconByItem(spell);
                currentLine.IsSelected = true;

                if (OnItemSelected != null)
                    OnItemSelected(spell);
            }
            catch (Exception ex)
            {
                Debug.Log("Error: " + ex);
            }
        }

        #endregion
    }

    #endregion
}
