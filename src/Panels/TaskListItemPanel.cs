/*
 * A single row in a quest task list. It stores the task and its index, writes the task's
 * description into two texts, and shows only the text that matches whether the task is completed.
 */
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
    #region TaskListItemPanel
    public class TaskListItemPanel : BaseUI
    {
        #region Properties
        [HideInInspector]
        public QuestTaskInfo Item;

        public Text txtTaskTitle;
        public Text txtTaskTitleCompleted;

        #endregion

        #region Variables

        /// <summary>
        /// The row's position in its list, set on every SetCurrentItem call.
        /// </summary>
        [HideInInspector]
        public int ItemIdx;

        #endregion

        #region Constructor and Destructor
        private void Awake()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both texts get the same description and only their visibility differs, so the completed
        /// style can be designed separately. The object is activated first. Errors are logged and
        /// not rethrown.
        /// </summary>
        public void SetCurrentItem(QuestTaskInfo task, int itemIdx, bool isCompleted)
        {
            try
            {
                Item = task;
                ItemIdx = itemIdx;

                this.gameObject.SetActive(true);

                //Title    
                SetText(txtTaskTitle, task.GetTaskDescription());
                SetText(txtTaskTitleCompleted, task.GetTaskDescription());

                SetActive(txtTaskTitle, !isCompleted);
                SetActive(txtTaskTitleCompleted, isCompleted);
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
