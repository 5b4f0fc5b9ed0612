using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Game;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Props
{
    /// <summary>
    /// One task of a quest placed in a location (child of its QuestController, named "Task_N" where N is the task id).
    /// It holds how the task is completed and the objects of its dialogue; it reports the completions it detects itself
    /// (its trigger entered, its object activated) through TaskCompleted, the scene checks the others.
    /// </summary>
    public class QuestTaskController : MonoBehaviour
    {
        /// <summary>
        /// isQuestActivator lets a handler tell a task offering its quest apart from an ordinary
        /// task.
        /// </summary>
        public delegate void TaskCompletedDelegate(QuestTaskController taskController,
            XQConsts.QuestTaskCompletionTypes completeType, bool isQuestActivator);

        public event TaskCompletedDelegate TaskCompleted;

        // Completion
        public GameObject CompleteOnTrigger;
        /// <summary>
        /// This is polled every frame in Update. The other completion settings are not read in this
        /// class.
        /// </summary>
        public GameObject CompleteOnActiveGameObject;
        public GameObject CompleteOnPickablePicked;
        public string CompleteOnLocationEnter;
        public bool CompleteOnTeleportBack;
        public bool CompleteOnNpcRescued;
        public bool CompleteOnAreaClear;
        public bool CompleteOnBossKilled;
        public XQConsts.EnemiesTypes BossEnemyType;
        public bool IsCompletedManually;
        public bool AutoModeClearArea;
        public bool HideMiniMapIcon;

        // Characters placement
        [SerializeField]
        private CharPlaceholder heroPlaceholder;
        [SerializeField]
        private CharPlaceholder allyPlaceholder;
        [HideInInspector]
        public GameLocation LocationPlaceholders;

        // Dialogue
        public bool IsAutoDialogue;
        public Camera DialogueCamera;
        public DialogueCharPlaceholder DialogueHeroPlaceholder;
        public DialogueCharPlaceholder DialogueAllyPlaceholder;
        public NpcSimpleController DialogueNpc;
        public GameObject DialogueChar;

        [HideInInspector]
        public int TaskId;
        [HideInInspector]
        public string QuestId;
        [HideInInspector]
        public QuestInfo QuestInfo;
        [HideInInspector]
        public QuestTaskInfo TaskInfo;
        [HideInInspector]
        public bool IsCompleted;
        [HideInInspector]
        public bool IsQuestActivator;
        [HideInInspector]
        public bool IsQuestFightActivator;

        private bool isActive;

        /// <summary>
        /// Hero placeholder of the task, else the one of the location it belongs to.
        /// </summary>
        public CharPlaceholder HeroPlaceholder
        {
            get
            {
                if (heroPlaceholder != null)
                {
                    return heroPlaceholder;
                }
                // With no location, and no placeholder of its own, this returns null.
                return LocationPlaceholders != null ? LocationPlaceholders.HeroPlaceholder : null;
            }
        }

        /// <summary>
        /// Ally placeholder of the task, else the one of the location it belongs to.
        /// </summary>
        public CharPlaceholder AllyPlaceholder
        {
            get
            {
                if (allyPlaceholder != null)
                {
                    return allyPlaceholder;
                }
                return LocationPlaceholders != null ? LocationPlaceholders.AllyPlaceholder : null;
            }
        }

        /// <summary>
        /// The task id is the number that ends the task object name ("Task_2" is task 2).
        /// </summary>
        public void InitTaskId()
        {
            string name = gameObject.name;
            int start = name.Length;
            // Only the trailing digit run counts: "Task_12" gives 12, and "Task_" gives 0. A run
            // too long for an int makes int.Parse throw.
            while (start > 0 && char.IsDigit(name[start - 1]))
            {
                start--;
            }
            TaskId = start < name.Length ? int.Parse(name.Substring(start)) : 0;
        }

        public void Initialize(string questId, QuestInfo questInfo, QuestTaskInfo taskInfo)
        {
            QuestId = questId;
            QuestInfo = questInfo;
            TaskInfo = taskInfo;

            // Each call adds another RegionTriggerController and handler, so call this once per
            // task.
            if (CompleteOnTrigger != null)
            {
                // Only colliders on the hero layers fire the trigger.
                CompleteOnTrigger.AddComponent<RegionTriggerController>()
                    .SetMask(XQContext.Layers.HeroMask)
                    .TriggerEnterered += CompleteOnTrigger_TriggerEnterered;
            }
        }

        public void ActivateTask()
        {
            // isActive is set before the object is enabled, so the trigger and Update accept
            // completions right away.
            isActive = true;
            gameObject.SetActive(true);
        }

        public void DeactivateTaskIfActive()
        {
            // A task that was never activated keeps its current active state.
            if (isActive)
            {
                isActive = false;
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Makes this task the one that offers its (side) quest to the hero.
        /// </summary>
        public void EnableAsQuestActivator(QuestInfo questInfo)
        {
            QuestInfo = questInfo;
            IsQuestActivator = true;
            // This is false when questInfo is null.
            IsQuestFightActivator = questInfo != null && questInfo.QuestType == XQConsts.QuestTypes.Fight;
            ActivateTask();
        }

        private bool CompleteOnTrigger_TriggerEnterered(GameObject me, Collider other)
        {
            // This returns true only when the entry completed the task.
            if (!isActive || IsCompleted)
            {
                return false;
            }

            // For a quest activator, entering the trigger is reported as ObjectActivated rather
            // than Trigger.
            RaiseTaskCompleted(IsQuestActivator ? XQConsts.QuestTaskCompletionTypes.ObjectActivated
                : XQConsts.QuestTaskCompletionTypes.Trigger);
            return true;
        }

        private void Update()
        {
            // Because IsCompleted is checked here, the completion is raised only once while the
            // object stays active.
            if (isActive && !IsCompleted && CompleteOnActiveGameObject != null && CompleteOnActiveGameObject.activeInHierarchy)
            {
                RaiseTaskCompleted(XQConsts.QuestTaskCompletionTypes.ObjectActivated);
            }
        }

        private void RaiseTaskCompleted(XQConsts.QuestTaskCompletionTypes completeType)
        {
            // The task is marked completed before handlers run, so a handler already sees it done.
            IsCompleted = true;
            if (TaskCompleted != null)
            {
                TaskCompleted(this, completeType, IsQuestActivator);
            }
        }
    }
}
