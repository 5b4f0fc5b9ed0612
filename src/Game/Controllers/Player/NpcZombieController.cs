/*
 * Reacts to dialogue lines by firing animator triggers for one quest step.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcZombieController : NpcSimpleController
    {
        public override void DialogueLineStarted(QuestInfo quest, QuestTaskInfo task, QuestDialogueLine line, int lineIdx)
        {
            try
            {
                // Only quest Q1_04S task 3 reacts: line index 1 fires Angry and line index 3 fires
                // Die, while other lines do nothing.
                if (quest.Id == "Q1_04S")
                {
                    if (task.Id == 3)
                    {
                        if (lineIdx == 1)
                        {
                            SetAnimatorTrigger("Angry");
                        }
                        else if (lineIdx == 3)
                        {
                            SetAnimatorTrigger("Die");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, such as a null quest or task, are logged instead of thrown.
                LogHelper.LogDebug("Error: " + ex);
            }
        }
    }
}
