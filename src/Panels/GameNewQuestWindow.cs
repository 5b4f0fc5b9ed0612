/*
 * Dialog offering a new quest, with its title and the dialogue lines of one task. Show resets
 * IsAccepted, fills the dialog through SetQuest and opens it. SetQuest rebuilds the dialogue grid
 * from prefabs, pairing a speaker-name item with a text item for each line whose character is
 * alive. The accept and reject buttons set IsAccepted and hide the window, and callers read the
 * flag afterwards.
 */
using System;
using Zenvodor.XQuestARPG1.Controls;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Panels;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class GameNewQuestWindow : BaseUIWindow
    {
        /// <summary>
        /// Stays false unless the accept button was the last one clicked since Show.
        /// </summary>
        public bool IsAccepted = false;
        public Text TxtDialogTitle;
        public Text TxtQuestTitle;

        public GameObject GridDialogues;
        public GameObject DialogueTitlePrefab;
        public GameObject DialogueTextPrefab;
        public GameObject DialogueSeparatorPrefab;

        /// <summary>
        /// The content is filled before the window is shown. The parameterless Show called here is
        /// the base window's.
        /// </summary>
        public void Show(QuestInfo quest, QuestTaskInfo task)
        {
            this.IsAccepted = false;
            this.SetQuest(quest, task);
            Show();
        }

        private void SetQuest(QuestInfo quest, QuestTaskInfo task)
        {
            try
            {
                // A null quest leaves the previous contents in place; the window is still shown.
                if (quest == null) return;
                this.TxtDialogTitle.text = XRes.GetString("gameNewQuest");
                this.TxtQuestTitle.text = quest.QuestTitle;
                
                // Clears the lines of any previously shown quest before new ones are added.
                UIHelper.DestroyChildren(this.GridDialogues.transform);

                if (task != null)
                {
                    if (task.Lines != null && task.Lines.Count > 0)
                    {
                        foreach (QuestDialogueLine dg in task.Lines)
                        {
                            // Lines whose speaker is not alive are skipped. Each kept line adds
                            // two children to the grid: the speaker name, then the text.
                            if (QuestsHelper.IsCharAlive(dg))
                            {
                                QuestDialogueListItemPanel titlePanel = Instantiate(this.DialogueTitlePrefab, this.GridDialogues.transform).GetComponent<QuestDialogueListItemPanel>();
                                titlePanel.SetCurrentItem(QuestsHelper.GetCharName(dg));

                                QuestDialogueListItemPanel itemPanel = Instantiate(this.DialogueTextPrefab, this.GridDialogues.transform).GetComponent<QuestDialogueListItemPanel>();
                                itemPanel.SetCurrentItem(dg.LineText);

                                // Both instances get a unit scale so they are not shown at another
                                // scale inside the grid.
                                titlePanel.transform.localScale = new Vector3(1, 1, 1);
                                itemPanel.transform.localScale = new Vector3(1, 1, 1);
                            }
                        }
                    }

                    // Forcing a canvas update and re-enabling the object makes the UI lay out the
                    // newly added children in this frame. This happens only when a task was given.
                    Canvas.ForceUpdateCanvases();
                    this.gameObject.SetActive(false);
                    this.gameObject.SetActive(true);

                }
            }
            catch (Exception exc)
            {
                LogHelper.LogDebug("Error loading quest details: " + exc);
            }
        }

        /// <summary>
        /// The reject button and the accept button both close the window and differ only in the
        /// flag they set.
        /// </summary>
        public void QuestConfirmRejectClicked()
        {
            this.IsAccepted = false;
            Hide();
        }

        public void QuestConfirmAcceptClicked()
        {
            this.IsAccepted = true;
            Hide();
        }
    }
}
