using UnityEngine;

namespace CinemaDirector
{
    /// <summary>
    /// Sets the rotation of GameObjects to a specified value.
    /// </summary>
    [CutsceneItemAttribute("Transform", "Set Rotation", CutsceneItemGenre.ActorItem)]
    public class SetRotationEvent : CinemaActorEvent
    {		
        /// <summary>
        /// The rotation to set the GameObject to.
        /// </summary>
        public Quaternion Rotation;

        /// <summary>
        /// Sets the rotation of the specified actor to the Rotation value.
        /// </summary>
        /// <param name="actor">The actor GameObject to rotate.</param>
        public override void Trigger(GameObject actor)
        {
            if (actor != null)
            {
                // Sets local rotation, so a parented actor ends up at Rotation relative to its
                // parent, not in world space.
                actor.transform.localRotation = Rotation;
            }
        }

        /// <summary>
        /// Reversing does nothing, so scrubbing back leaves the rotation as set.
        /// </summary>
        public override void Reverse(GameObject actor)
        {
            // Nothing Reverse direction doesn't exists so there is no corresponding reverse for the event.
        }
    }
}
