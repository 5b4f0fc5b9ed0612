/*
 * Shows one quest's title, its task list and the dialogue lines attached to its tasks. SetItems
 * stores the quest and tasks and builds both grids, and TabChanged rebuilds them from the same
 * stored data. Each rebuild destroys the existing rows first, so calling it again does not
 * duplicate entries.
 */
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class TaskListPanel : BaseUI
    {
        QuestInfo quest;
        List<QuestTaskInfo> tasks;

        public GameObject GridTasks;
        public GameObject GridDialogues;

        public GameObject TaskItemPrefab;
        public GameObject DialogueTitlePrefab;
        public GameObject DialogueTextPrefab;
        public GameObject DialogueSeparatorPrefab;

        public Text txtQuestTitle;

        public void SetItems(QuestInfo quest, List<QuestTaskInfo> tasks)
        {
            this.quest = quest;
            this.tasks = tasks;
            RefreshItems();
        }

        public void RefreshItems()
        {
            try
            {
                SetText(txtQuestTitle, quest.QuestTitle);

                UIHelper.DestroyChildren(GridTasks.transform);
                // Cells are widened to the grid's current width minus 40 while keeping their
                // height; a 600-wide grid gets 560-wide cells. The width is read on every refresh,
                // so a rebuild uses the grid's size at that moment.
                float parentWidth = GridTasks.GetComponent<RectTransform>().rect.size.x;
                Vector2 cellSize = GridTasks.GetComponent<GridLayoutGroup>().cellSize;
                GridTasks.GetComponent<GridLayoutGroup>().cellSize = new Vector2(parentWidth - 40, cellSize.y);
                for (int i = 0; i < tasks.Count; i++)
                {
                    QuestTaskInfo item = tasks[i];
                    // Tasks with no description are skipped, but the rows shown keep their
                    // original index: if only tasks 0 and 2 have descriptions, the rows get 0 and
                    // 2.
                    if (string.IsNullOrEmpty(item.GetTaskDescription()))
                        continue;

                    GameObject taskItem = Instantiate(TaskItemPrefab, GridTasks.transform);
                    TaskListItemPanel icon = taskItem.GetComponent<TaskListItemPanel>();
                    icon.SetCurrentItem(item, i, item.IsCompleted);
                    icon.transform.localScale = new Vector3(1, 1, 1);
                }

                UIHelper.DestroyChildren(GridDialogues.transform);
                for (int tI = 0; tI < tasks.Count; tI++)
                {
                    QuestTaskInfo task = tasks[tI];

                    if (task.Lines == null || task.Lines.Count <= 0)
                        continue;

                    // Each line adds two rows, the speaker's name and then the text, so a task
                    // with three lines adds six rows.
                    foreach (QuestDialogueLine lineItem in task.Lines)
                    {
                        GameObject titleItem = Instantiate(DialogueTitlePrefab, GridDialogues.transform);
                        QuestDialogueListItemPanel titleIcon = titleItem.GetComponent<QuestDialogueListItemPanel>();
                        titleIcon.SetCurrentItem(QuestsHelper.GetCharName(lineItem));

                        GameObject lineTextItem = Instantiate(DialogueTextPrefab, GridDialogues.transform);
                        QuestDialogueListItemPanel lineTextIcon = lineTextItem.GetComponent<QuestDialogueListItemPanel>();
                        lineTextIcon.SetCurrentItem(lineItem.LineText);

                        titleIcon.transform.localScale = new Vector3(1, 1, 1);
                        lineTextIcon.transform.localScale = new Vector3(1, 1, 1);
                    }

                    // A separator follows each task that has lines, except the last task in the
                    // list. If that last task has no lines, the list ends with the previous task's
                    // separator.
                    if (tI < tasks.Count - 1)
                    {
                        GameObject dialogueSeparator = Instantiate(DialogueSeparatorPrefab, GridDialogues.transform);
                        dialogueSeparator.gameObject.SetActive(true);
                        dialogueSeparator.transform.localScale = new Vector3(1, 1, 1);
                    }
                }

                // This forces the canvases to rebuild their layout now, so the new rows are laid
                // out in this frame.
                Canvas.ForceUpdateCanvases();
            }
            catch (Exception ex)
            {
                Utilities.LogHelper.LogException(ex);
            }
        }

        public void TabChanged()
        {
            RefreshItems();
        }
    }
}
