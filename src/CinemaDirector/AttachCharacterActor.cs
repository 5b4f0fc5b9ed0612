/*
 * Binds the actor track group and look-at action on this GameObject to the hero or to the ally,
 * chosen by IsAlly. When the ally is requested but none is supplied, the target becomes null and
 * that component is disabled.
 */
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using UnityEngine;

namespace CinemaDirector
{
    public class AttachCharacterActor : MonoBehaviour
    {
        /// <summary>
        /// True binds the ally and false binds the hero. The same choice applies to both the track
        /// group and the look-at action.
        /// </summary>
        public bool IsAlly = false;

        public void AttachCharacters(HeroController heroController, AllyController allyController)
        {
            ActorTrackGroup moveActorTrack = gameObject.GetComponent<ActorTrackGroup>();
            if (moveActorTrack != null)
            {
                if (IsAlly)
                    moveActorTrack.Actor = (allyController == null ? null : allyController.gameObject.transform);
                else
                    moveActorTrack.Actor = heroController.gameObject.transform;

                // A null actor can only come from a missing ally. Disabling the group stops it
                // from running with no target.
                if (moveActorTrack.Actor == null)
                {
                    moveActorTrack.enabled = false;
                }
            }

            TransformLookAtAction lookAtAction = gameObject.GetComponent<TransformLookAtAction>();
            if (lookAtAction != null)
            {
                if (IsAlly)
                    lookAtAction.LookAtTarget = (allyController == null ? null : allyController.gameObject);
                else
                    lookAtAction.LookAtTarget = heroController.gameObject;

                if (lookAtAction.LookAtTarget == null)
                {
                    lookAtAction.enabled = false;
                }
            }


        }
    }
}
