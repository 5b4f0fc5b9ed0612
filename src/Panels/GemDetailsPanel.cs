/*
 * Shows the details of one gem affix chosen for a piece of equipment and the single action button
 * that applies it, in either enchant or extract mode. SetCurrentMode only records the mode, and
 * SetCurrentItem reads it when it fills in the texts, costs and button label, so set the mode
 * before the item. SetCurrentItem also keeps the equipment, affix and index it was given, and
 * BtnSingleClicked passes that stored selection to the ButtonSingleClicked subscribers. In enchant
 * mode the button is hidden and a warning is shown when the equipment already carries the same
 * affix or one from the same affix group.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Items.Base;


namespace Zenvodor.XQuestARPG1.Panels
{
    public class GemDetailsPanel : BaseUI
    {

        /// <summary>
        /// Chooses the cost lookup, button caption and empty-selection prompt, and whether the
        /// duplicate-affix check runs (enchant only).
        /// </summary>
        public enum GemDetailsModes
        {
            Enchant,
            Extract
        }

        /// <summary>
        /// Receives the selection stored by the last SetCurrentItem call, which may be null
        /// equipment and affix when nothing was selected.
        /// </summary>
        public delegate void ButtonSingleClickedDelegate(GameCardEquipment equipment, EquipmentAffix affix, int affixIdx);
        public event ButtonSingleClickedDelegate ButtonSingleClicked;


        /// <summary>
        /// Changing this has no visible effect until the next SetCurrentItem call rebuilds the
        /// panel.
        /// </summary>
        public GemDetailsModes Mode = GemDetailsModes.Enchant;
        /// <summary>
        /// These three fields are overwritten on every SetCurrentItem call, including with nulls,
        /// and are exactly what BtnSingleClicked reports.
        /// </summary>
        [HideInInspector]
        public GameCardEquipment Equipment = null;
        [HideInInspector]
        public EquipmentAffix Affix = null;
        [HideInInspector]
        public int AffixIdx = 0;

        public Text txtLevel = null;
        public Text txtEffect = null;

        /// <summary>
        /// Each cost text and its icon are shown or hidden together, depending on whether that cost
        /// is above zero.
        /// </summary>
        public Text txtGoldCost = null;
        public Image imgGoldIcon = null;
        public Text txtArcaneCost = null;
        public Image imgArcaneIcon = null;

        public Text txtInfoNoSelection = null;
        public GameObject pnlDetails = null;
        public GameObject pnlNothingSelected = null;

        public Button btnSingle = null;
        public Text txtInfuseWarning = null;


        public void SetCurrentMode(GemDetailsModes mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// The selection is stored first, before any UI work, so BtnSingleClicked reports it even
        /// if building the panel fails and the exception is only logged.
        /// </summary>
        public void SetCurrentItem(GameCardEquipment equip, EquipmentAffix affix, int itemIdx)
        {
            try
            {
                Equipment = equip;
                Affix = affix;
                AffixIdx = itemIdx;

                // The details panel is shown only when both equipment and affix are given; if
                // either is null, the nothing-selected panel with a mode-specific prompt is shown
                // instead.
                if (equip != null && affix != null)
                {
                    SetActive(pnlDetails, true);
                    SetActive(pnlNothingSelected, false);

                    // An empty group means the affix belongs to no group; then no group name is
                    // added to the level line and the same-category check is skipped.
                    string affGroup = GameCardEquipmentHelper.GetAffixGroup(affix.Type);
                    string affGroupName = String.Empty;
                    if (!String.IsNullOrEmpty(affGroup))
                    {
                        affGroupName = XCardsRes.GetString("affixGroup_" + affGroup);
                    }

                    // For example, a level 3 affix whose group resolves to a name G is shown as
                    // the localized level word, then "3 - G"; with no group the line ends after
                    // "3".
                    string level = XRes.GetString("gemsLevel") + " " + affix.Level;
                    if (!String.IsNullOrEmpty(affGroupName))
                    {
                        level = level + " - " + affGroupName;
                    }

                    SetText(txtLevel, level);
                    SetText(txtEffect, affix.GetDescription(false));

                    // Both costs come out of the helper for the current mode, so switching mode
                    // without calling SetCurrentItem again leaves stale costs on screen.
                    int goldcost, arcanecost;
                    if (Mode == GemDetailsModes.Enchant)
                    {
                        LevelHelper.GetEnchantSocketsCosts(affix, out goldcost, out arcanecost);
                        UIHelper.SetButtonText(btnSingle, XRes.GetString("enchantButton"));
                    }
                    else
                    {
                        LevelHelper.GetExtractSocketsCosts(affix, out goldcost, out arcanecost);
                        UIHelper.SetButtonText(btnSingle, XRes.GetString("extractButton"));
                    }

                    if (goldcost > 0)
                    {
                        SetActive(imgGoldIcon, true);
                        SetActive(txtGoldCost, true);
                        // The "#,##0" pattern adds group separators from the current culture, so
                        // 12500 is shown as "12,500" under an English culture.
                        SetText(txtGoldCost, goldcost.ToString("#,##0"));
                    }
                    else
                    {
                        SetActive(imgGoldIcon, false);
                        SetActive(txtGoldCost, false);
                    }
                    if (arcanecost > 0)
                    {
                        SetActive(imgArcaneIcon, true);
                        SetActive(txtArcaneCost, true);
                        SetText(txtArcaneCost, arcanecost.ToString("#,##0"));
                    }
                    else
                    {
                        SetActive(imgArcaneIcon, false);
                        SetActive(txtArcaneCost, false);
                    }


                    // The button and warning are reset here on every call, so a warning from an
                    // earlier selection never survives into a new one.
                    SetActive(btnSingle, true);
                    SetActive(txtInfuseWarning, false);
                    if (Mode == GemDetailsModes.Enchant)
                    {
                        bool isSameCategory = false;
                        bool isSameAffix = false;
                        // The loop stops at the first suffix that matches either by exact type or
                        // by group, so the warning shown depends on which kind of match comes
                        // first in Suffixes.
                        foreach (EquipmentAffix suffix in equip.Suffixes)
                        {
                            if (suffix.Type == affix.Type)
                            {
                                isSameAffix = true;
                                break;
                            }
                            else if (!String.IsNullOrEmpty(affGroup))
                            {
                                string affGroup2 = GameCardEquipmentHelper.GetAffixGroup(suffix.Type);
                                if (affGroup2 == affGroup)
                                {
                                    isSameCategory = true;
                                    break;
                                }
                            }
                        }
                        // Both outcomes hide the button; they differ only in the warning text, and
                        // the category warning inserts the localized group name.
                        if (isSameAffix)
                        {
                            SetActive(btnSingle, false);
                            SetTextAndActive(txtInfuseWarning, XRes.GetString("gemsSameAffix"));
                        }
                        else if (isSameCategory)
                        {
                            SetActive(btnSingle, false);
                            SetTextAndActive(txtInfuseWarning, UIHelper.FormatString(XRes.GetString("gemsSameCategory"), affGroupName));
                        }
                    }
                }
                else
                {
                    SetActive(pnlDetails, false);
                    SetActive(pnlNothingSelected, true);
                    // With nothing selected, the prompt text depends only on the mode.
                    if (Mode == GemDetailsModes.Enchant)
                    {
                        SetTextAndActive(txtInfoNoSelection, XRes.GetString("enchantSelect"));
                    }
                    else
                    {
                        SetTextAndActive(txtInfoNoSelection, XRes.GetString("extractSelect"));
                    }
                }


            }
            catch (Exception e)
            {
                // Any failure while building the panel is logged and swallowed, which can leave
                // some widgets in their previous state.
                LogHelper.LogException(e);
            }

        }


        /// <summary>
        /// Raises the event only when there are subscribers, passing the fields as they are.
        /// </summary>
        public void BtnSingleClicked()
        {
            if (ButtonSingleClicked != null)
            {
                ButtonSingleClicked(Equipment, Affix, AffixIdx);
            }
        }

    }
}
