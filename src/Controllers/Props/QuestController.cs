/*
 * Wraps a quest's scene object and its child task controllers. Initialize must run first: it
 * stores the QuestInfo, gathers every QuestTaskController below this object and hides each task.
 * ActivateQuest and DeactivateQuestIfActive toggle this object together with the IsActivated flag.
 * EnableQuestActivator hands the QuestInfo to the task whose TaskId is 0.
 */
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Game.Scenes;
using System.Linq;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Props
{
    public class QuestController : MonoBehaviour
    {
        public string QuestId;

        [HideInInspector]
        public QuestInfo QuestInfo;
        [HideInInspector]
        public QuestTaskController[] Tasks;
        [HideInInspector]
        public bool IsActivated;
        [HideInInspector]
        public bool IsCompleted;

        public void Initialize(QuestInfo questInfo)
        {
            QuestInfo = questInfo;
            // Passing true includes inactive children, so tasks already hidden in the scene are
            // still collected.
            Tasks = this.gameObject.GetComponentsInChildren<QuestTaskController>(true);

            foreach (var task in Tasks)
            {
                task.InitTaskId();
                task.gameObject.SetActive(false);
            }
        }

        public void DeactivateQuestIfActive()
        {
            if (IsActivated)
            {
                IsActivated = false;
                this.gameObject.SetActive(false);

                //deactivate all tasks
                foreach (var task in Tasks)
                {
                    task.DeactivateTaskIfActive();
                }
            }
        }

        public void ActivateQuest()
        {
            IsActivated = true;
            this.gameObject.SetActive(true);
        }

        public void EnableQuestActivator()
        {
            // With no task numbered 0 nothing is enabled; Tasks must already be filled by
            // Initialize.
            var firstTask = this.Tasks.Where(x => x.TaskId == 0).FirstOrDefault();
            if (firstTask != null)
            {
                //enable 1st task for activation
                firstTask.EnableAsQuestActivator(this.QuestInfo);                
            }
        }
    }
}
