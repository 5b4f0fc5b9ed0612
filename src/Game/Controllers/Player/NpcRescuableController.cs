/*
 * Runs the rescue of an NPC that the hero walks up to. Awake finds the Animator, hides the
 * PickupEffect child and hooks a hero-only trigger on the Trigger child. On the first hero entry
 * it reports to GameScene.RescuableNpcRescued, marks itself rescued and drops its minimap icon and
 * trigger collider. It then either cheers and asks the scene to turn it into an ally, or, when the
 * scene returns false, plays a farewell, runs to EscapeGameObject and is destroyed. Coroutines go
 * through StartPausableCoroutine.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Domain.Quests;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class NpcRescuableController : CoroutineBehavior
    {
        #region Public Fields
        [HideInInspector]
        public Animator Anim;
        [HideInInspector]
        public bool IsRescued;
        public int QuestCounterId;
        public GameObject EscapeGameObject;
        /// <summary>
        /// Animator RunSpeed value used while escaping; 0 is replaced by 1 at that point.
        /// </summary>
        public float RunSpeed;
        /// <summary>
        /// When set, the rescue ends in ally conversion of type ConvertToAllyType instead of the
        /// escape sequence.
        /// </summary>
        public bool IsConvertedToAlly;
        public XQConsts.AllyTypes ConvertToAllyType;
        #endregion

        #region Private Fields
        private GameObject trigger;
        private NavMeshAgent agent;
        private GameObject pickupEffect;
        #endregion

        #region MonoBehaviour functions
        protected virtual void Awake()
        {
            // The Animator is taken from this object first, then from its children.
            Anim = this.gameObject.GetComponent<Animator>();
            if (Anim == null)
            {
                Anim = this.gameObject.GetComponentInChildren<Animator>();
            }

            agent = this.gameObject.GetComponent<NavMeshAgent>();

            //effects
            pickupEffect = this.gameObject.FindByName("PickupEffect");
            if (pickupEffect == null)
            {
                LogHelper.LogDebug("MISSING PickupEffect IN NpcRescuableController!!!");
            }
            pickupEffect.gameObject.SetActive(false);

            //trigger
            trigger = this.gameObject.FindByName("Trigger");
            if (trigger == null)
            {
                LogHelper.LogDebug("MISSING Trigger IN NpcRescuableController!!!");
            }
            // The handler is attached to the Trigger child, with events limited to the hero layer
            // mask.
            trigger.AddComponent<RegionTriggerController>()
                .SetMask(XQContext.Layers.HeroMask)
                .TriggerEnterered += NpcRescuableController_TriggerEnterered;
        }

        private bool NpcRescuableController_TriggerEnterered(GameObject me, Collider other)
        {
            try
            {
                // IsRescued makes the rescue run once, and colliders without a HeroController are
                // ignored.
                if (!IsRescued
                    && other != null 
                    && other.gameObject != null)
                {
                    var hero = other.GetComponent<HeroController>();
                    if (hero != null)
                    {
                        // The scene is told before any local state changes. Its result decides
                        // whether this controller starts the farewell itself; when it returns true
                        // and the NPC is not converted, no coroutine starts here.
                        var canRescue = GameScene.Instance.RescuableNpcRescued(this, hero);

                        //hide from minimap
                        IsRescued = true;
                        // Removing the map icon component and the trigger collider ends the
                        // minimap marker and further trigger entries.
                        var mapIcon = gameObject.GetComponent<DMM.DMMapIcon>();
                        if (mapIcon != null)
                        {
                            Destroy(mapIcon);
                        }

                        //detach trigger
                        var triggerCollider = trigger.GetComponent<Collider>();
                        if (triggerCollider != null)
                        {
                            Destroy(triggerCollider);
                        }

                        //animate and remove
                        if (IsConvertedToAlly)
                        {
                            //converted to ally
                            if (canRescue) //ERROR
                            {
                                Debug.LogError("DIALOGUES NOT SUPPORTED ON NPC CONVERTED TO ALLIES!!!");
                            }
                            // Ally conversion goes ahead whatever the scene returned; a true
                            // result only adds the logged error.
                            StartPausableCoroutine(DoAnimateAndConvertToAlly());
                        }
                        else if (!canRescue)
                        {
                            //rescued
                            StartPausableCoroutine(DoAnimateAndRemove());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
            // Errors are logged, and the handler returns true in every case.
            return true;
        }

        public void AnimateAndRemove()
        {
            // Public entry to the same farewell sequence the trigger starts when the scene returns
            // false.
            StartPausableCoroutine(DoAnimateAndRemove());
        }

        private System.Collections.IEnumerator DoAnimateAndRemove()
        {
            float animLength = 0;

            try
            {
                //select animation
                int animOption = XQGameContext.Rnd.Next(0, 3);
                // Next(0, 3) yields 0, 1 or 2: Cheer waits 3.2 seconds, while Bye and Thank wait
                // 2.2 seconds.
                if (animOption == 0)
                {
                    SetAnimatorTrigger("Cheer");
                    animLength = 3.2f;
                }
                else if (animOption == 1)
                {
                    SetAnimatorTrigger("Bye");
                    animLength = 2.2f;
                }
                else
                {
                    SetAnimatorTrigger("Thank");
                    animLength = 2.2f;
                }

                if (pickupEffect != null)
                {
                    pickupEffect.gameObject.SetActive(true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }

            // If setting the trigger threw, animLength is still 0 and the wait ends at once.
            yield return new WaitForSeconds(animLength);

            // The escape runs only if the object is still active after the wait; otherwise it is
            // neither moved nor destroyed here. Once inside, the 5-second Destroy runs even if the
            // escape setup threw.
            if (this.gameObject.activeInHierarchy)
            {
                try
                {
                    // Next(0, 2) chooses between the IsRunning and IsFleeing animator bools with
                    // equal odds.
                    var animOption = XQGameContext.Rnd.Next(0, 2);
                    if (animOption == 0)
                    {
                        SetAnimatorBool("IsRunning", true);
                    }
                    else
                    {
                        SetAnimatorBool("IsFleeing", true);
                    }

                    // set speed
                    if (RunSpeed == 0)
                    {
                        RunSpeed = 1;
                    }
                    SetAnimatorFloat("RunSpeed", RunSpeed);

                    // set destination
                    if (EscapeGameObject != null)
                    {
                        // The NavMeshAgent heads to where EscapeGameObject is right now; later
                        // moves of that object are not followed.
                        agent.SetDestination(EscapeGameObject.transform.position);
                    }
                    else
                    {
                        LogHelper.LogDebug("ESCAPE GAME OBJECT NOT SET!!");
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogDebug("Error: " + ex);
                }

                //remove from scene
                Destroy(this.gameObject, 5); //destroy after 5 secs
            }
        }

        private System.Collections.IEnumerator DoAnimateAndConvertToAlly()
        {
            float animLength = 0;

            try
            {
                //select animation
                SetAnimatorTrigger("Cheer");
                // Only the cheer plays before conversion, with a fixed wait of 3.2 seconds.
                animLength = 3.2f;

                if (pickupEffect != null)
                {
                    pickupEffect.gameObject.SetActive(true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }

            yield return new WaitForSeconds(animLength);

            // After the wait, the scene converts this NPC using ConvertToAllyType; the object's
            // active state is not checked first.
            GameScene.Instance.ConvertNpcToAlly(this, ConvertToAllyType);
        }

        public void SetAnimatorBool(string parameter, bool value)
        {
            // These helpers call the Animator directly and rely on Awake having set Anim.
            Anim.SetBool(parameter, value);
        }

        public void SetAnimatorFloat(string parameter, float value)
        {
            Anim.SetFloat(parameter, value);
        }

        public void SetAnimatorTrigger(string trigger)
        {
            Anim.SetTrigger(trigger);
        }

        /// <summary>
        /// Per-line dialogue hook with an empty body here, open to overriding.
        /// </summary>
        public virtual void DialogueLineStarted(QuestInfo quest, QuestTaskInfo task, QuestDialogueLine line, int lineIdx)
        {
        }
        #endregion

        #region Animation Events
        /// <summary>
        /// Empty animation event receivers; an event with one of these names does nothing.
        /// </summary>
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
