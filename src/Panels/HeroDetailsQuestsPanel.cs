/*
 * Shows the hero's quests in two tabs, Active and Completed, and the tasks of the quest picked in
 * the list. LoadQuests refreshes the tab buttons, builds the quest list for the current tab from
 * XQContext, hands it to questList and selects its first item. When questList raises
 * OnItemSelected, selectedQuest is set and LoadTasks fills taskList. currentTab is the shared
 * state: the tab handlers set it before reloading, and both loaders read it to decide which quests
 * appear and how tasks are marked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class HeroDetailsQuestsPanel : BaseUI
    {
        public Transform btnQuestActive;
        public Transform btnQuestActiveSelected;
        public Transform btnQuestCompleted;
        public Transform btnQuestCompletedSelected;
        public QuestListPanel questList;
        public TaskListPanel taskList;

        /// <summary>
        /// Decides both which quests LoadQuests collects and how LoadTasks marks completion; InitUI
        /// starts it at Active.
        /// </summary>
        private HeroDetailsQuestsTabs currentTab;
        private List<QuestInfo> quests;
        private List<QuestTaskInfo> tasks;
        private QuestInfo selectedQuest;

        public enum HeroDetailsQuestsTabs
        {
            Active,
            Completed,
        }

        private void Awake()
        {
            InitUI();
        }

        private void InitUI()
        {
            currentTab = HeroDetailsQuestsTabs.Active;
            // This subscription links the quest list to the task list: each selection in questList
            // reloads the tasks for that quest.
            questList.OnItemSelected += QuestList_OnItemSelected;
        }

        private void QuestList_OnItemSelected(QuestInfo item, int itemIdx)
        {
            selectedQuest = item;
            LoadTasks();
        }

        public void LoadQuests()
        {
            try
            {
                // Each tab has a normal and a selected button, and exactly one of each pair is
                // shown for the current tab.
                UpdateCurrentTab();
                // A fresh list on every call, so entries from the other tab never carry over.
                quests = new List<QuestInfo>();

                if (currentTab == HeroDetailsQuestsTabs.Active)
                {
                    // The Active tab holds at most two entries, the active quest first and then
                    // the current primary quest.
                    if (XQContext.ActiveQuest != null)
                    {
                        quests.Add(XQContext.ActiveQuest.Info);
                    }

                    if (XQContext.CurrentPrimaryQuest != null)
                    {
                        quests.Add(XQContext.CurrentPrimaryQuest.Info);
                    }
                }
                else if (XQContext.Slot.CompletedQuests != null)
                {
                    // Newest completion first, ordered by CompletedTime descending; each record
                    // keeps only a QuestId, which is mapped back to its QuestInfo.
                    var tmpQ = XQContext.Slot.CompletedQuests.OrderByDescending(x => x.CompletedTime).ToList();
                    foreach (var quest in tmpQ)
                    {
                        QuestInfo tmpQInfo = Engine.QuestsHelper.GetQuestInfo(quest.QuestId);
                        quests.Add(tmpQInfo);
                    }
                }

                questList.SetItems(quests);
                questList.SelectFirstItem();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the lists keep whatever they showed
                // before the failure.
                Debug.LogError("Error loading quests: " + ex);
            }
        }

        private void LoadTasks()
        {
            try
            {
                // With no quest selected, the task list is hidden instead of filled.
                if (selectedQuest != null)
                {
                    tasks = new List<QuestTaskInfo>();

                    if (currentTab == HeroDetailsQuestsTabs.Active)
                    {
                        // If both the primary and the active quest match the selection,
                        // ActiveQuest wins because it is checked second.
                        QuestStatus questStatus = null;

                        if (XQContext.CurrentPrimaryQuest != null && XQContext.CurrentPrimaryQuest.QuestId == selectedQuest.Id)
                        {
                            questStatus = XQContext.CurrentPrimaryQuest;
                        }

                        if (XQContext.ActiveQuest != null && XQContext.ActiveQuest.QuestId == selectedQuest.Id)
                        {
                            questStatus = XQContext.ActiveQuest;
                        }

                        // If neither status matches, tasks stays an empty list and taskList shows
                        // the quest with no tasks.
                        if (questStatus != null)
                        {
                            // Shows every task up to one past the highest completed id. With
                            // completed ids 1 and 2, maxTaskId is 2, so tasks 1–3 are listed: 1
                            // and 2 completed, 3 pending. With nothing completed, maxTaskId is 0
                            // and only task 1 shows, as pending.
                            int maxTaskId = questStatus.CompletedTasks.Count <= 0 ? 0 : questStatus.CompletedTasks.Max(x => x.TaskId);
                            tasks = selectedQuest.Tasks.Where(x => x.Id <= (maxTaskId + 1)).ToList();

                            foreach (var task in tasks)
                            {
                                if (task.Id <= maxTaskId)
                                {
                                    // ToList copies references, so this flag is written on the
                                    // same task objects held in selectedQuest.Tasks.
                                    task.IsCompleted = true;
                                }
                                else
                                {
                                    task.IsCompleted = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the Completed tab, every task of the quest is shown and marked done,
                        // using the quest's own list directly.
                        tasks = selectedQuest.Tasks;
                        foreach (var task in tasks)
                        {
                            task.IsCompleted = true;
                        }
                    }

                    taskList.SetItems(selectedQuest, tasks);
                    SetActive(taskList, true);
                }
                else
                {
                    SetActive(taskList, false);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Error loading quests: " + ex);
            }
        }

        private void UpdateCurrentTab()
        {
            SetActive(btnQuestActive, currentTab != HeroDetailsQuestsTabs.Active);
            SetActive(btnQuestActiveSelected, currentTab == HeroDetailsQuestsTabs.Active);
            SetActive(btnQuestCompleted, currentTab != HeroDetailsQuestsTabs.Completed);
            SetActive(btnQuestCompletedSelected, currentTab == HeroDetailsQuestsTabs.Completed);
        }

        /// <summary>
        /// currentTab must be set before LoadQuests, which reads it for the buttons and the quest
        /// source.
        /// </summary>
        public void ButtonActiveClicked()
        {
            currentTab = HeroDetailsQuestsTabs.Active;
            LoadQuests();
        }

        public void ButtonCompletedClicked()
        {
            currentTab = HeroDetailsQuestsTabs.Completed;
            LoadQuests();
        }
    }
}
