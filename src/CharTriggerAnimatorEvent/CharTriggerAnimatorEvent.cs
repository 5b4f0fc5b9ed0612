/*
 * Cutscene actor events that change the actor when the timeline fires them: three forward animator
 * parameter changes to the actor's CharBaseController, one moves the actor onto a marker object's
 * pose, and one sets a uniform scale. The three animator events look up the controller on the
 * actor itself and do nothing when it is absent. Only the trigger variant logs that case. None of
 * these classes defines its own reverse action.
 */
using CinemaDirector;
using UnityEngine;

namespace CharTriggerAnimatorEvent
{
    [CutsceneItem("AQUEST", "Character Animator Set Bool", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class CharAnimatorBoolEvent : CinemaActorEvent
    {
        public string Name;
        public bool Value;

        public override void Trigger(GameObject actor)
        {
            var charController = actor.GetComponent<CharBaseController>();
            if (charController != null)
            {
                charController.animatorSetBool(Name, Value);
            }
        }
    }

    [CutsceneItem("AQUEST", "Character Animator Set Float", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class CharAnimatorFloatEvent : CinemaActorEvent
    {
        public string Name;
        public float Value;

        public override void Trigger(GameObject actor)
        {
            var charController = actor.GetComponent<CharBaseController>();
            if (charController != null)
            {
                charController.animatorSetFloat(Name, Value);
            }
        }
    }

    [CutsceneItem("AQUEST", "Character Animator Set Trigger", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class CharAnimatorTriggerEvent : CinemaActorEvent
    {
        public string Name;

        public override void Trigger(GameObject actor)
        {
            var charController = actor.GetComponent<CharBaseController>();
            if (charController != null)
            {
                charController.animatorSetTrigger(Name);
            }
            else
            {
                Debug.Log("CharBaseController not found for cut scene CharAnimatorTriggerEvent");
            }
        }
    }

    [CutsceneItem("AQUEST", "Copy position and rotation", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class CopyTransformPosition : CinemaActorEvent
    {
        /// <summary>
        /// Marker whose world position and rotation are applied to the actor. It is destroyed after
        /// the copy, so each marker is used at most once.
        /// </summary>
        public UnityEngine.GameObject CopyFrom;

        public override void Trigger(GameObject actor)
        {
            // Outside play mode nothing happens, so scrubbing the timeline in the editor neither
            // moves the actor nor destroys the marker.
            if (Application.isPlaying &&
                CopyFrom != null)
            {
                actor.transform.position = CopyFrom.transform.position;
                actor.transform.rotation = CopyFrom.transform.rotation;

                // Once Unity has destroyed it, CopyFrom compares equal to null, so later triggers
                // skip this block.
                Object.Destroy(CopyFrom);
            }
        }
    }

    [CutsceneItem("AQUEST", "Set Scale", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class SetScale : CinemaActorEvent
    {
        public float Scale;

        public override void Trigger(GameObject actor)
        {
            // Uniform scale on all three axes, relative to the parent: 2 doubles the actor's local
            // size and 0 collapses it to a point.
            actor.transform.localScale = new Vector3(Scale,Scale,Scale);
        }
    }

}
