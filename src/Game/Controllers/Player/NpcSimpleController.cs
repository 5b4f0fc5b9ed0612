/*
 * Base NPC component that finds its Animator at Awake and offers animator setters that do nothing
 * when no Animator was found. DialogueLineStarted is an empty hook for subclasses reacting to
 * dialogue lines. The animation event methods are empty receivers.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Quests;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcSimpleController : MonoBehaviour
    {
        #region Public Fields
        [HideInInspector]
        public Animator Anim;
        #endregion

        #region MonoBehaviour functions
        protected virtual void Awake()
        {
            // The Animator on this object wins; children are searched only when none is found
            // there.
            Anim = this.gameObject.GetComponent<Animator>();
            if (Anim == null)
            {
                Anim = this.gameObject.GetComponentInChildren<Animator>();
            }
        }

        public void SetAnimatorFloat(string parameter, float value)
        {
            if (Anim != null)
            {
                Anim.SetFloat(parameter, value);
            }
        }

        public void SetAnimatorBool(string parameter, bool value)
        {
            if (Anim != null)
            {
                Anim.SetBool(parameter, value);
            }
        }

        public void SetAnimatorTrigger(string trigger)
        {
            if (Anim != null)
            {
                Anim.SetTrigger(trigger);
            }
        }

        /// <summary>
        /// Overridden in subclasses such as NpcZombieController to fire animations by quest, task
        /// and line index.
        /// </summary>
        public virtual void DialogueLineStarted(QuestInfo quest, QuestTaskInfo task, QuestDialogueLine line, int lineIdx)
        {
        }
        #endregion

        #region Animation Events
        private void ActivateEffect()
        {
        }

        private void ActivateCharacterEffect()
        {
        }

        private void ActivateCharacterEffect2()
        {
        }

        private void ActivateAdditionalEffect()
        {
        }
        #endregion
    }
}
