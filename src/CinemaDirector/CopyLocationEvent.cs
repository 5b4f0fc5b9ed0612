/*
 * Cutscene actor event that snaps the actor to another transform's world position and rotation.
 * Firing it in reverse changes nothing. CacheState records the position and rotation of each
 * non-null actor as RevertInfo entries, and the editor and runtime revert modes govern what
 * happens to those values.
 */
using UnityEngine;
using System.Collections.Generic;
using CinemaDirector.Helpers;

namespace CinemaDirector
{
    [CutsceneItemAttribute("Transform", "Copy Location", CutsceneItemGenre.ActorItem)]
    public class CopyLocationEvent : CinemaActorEvent, IRevertable
    {
        public Transform copyFrom;

        [SerializeField]
        private RevertMode editorRevertMode;
        public RevertMode EditorRevertMode { get { return editorRevertMode; } set { editorRevertMode = value; } }

        /// <summary>
        /// At runtime the mode defaults to Finalize, while the editor mode starts at the enum's
        /// default value.
        /// </summary>
        [SerializeField]
        private RevertMode runtimeRevertMode = RevertMode.Finalize;
        public RevertMode RuntimeRevertMode { get { return runtimeRevertMode; } set { runtimeRevertMode = value; } }
        
        public override void Trigger(GameObject actor)
        {
            // A null copyFrom leaves the actor untouched.
            if (copyFrom != null)
            {
                actor.transform.position = copyFrom.position;
                actor.transform.rotation = copyFrom.rotation;
            }
        }

        public override void Reverse(GameObject actor)
        {
            // Nothing Reverse direction doesn't exists so there is no corresponding reverse for the event.
        }

        public RevertInfo[] CacheState()
        {
            // Works on a copy of the actor collection and skips null entries. Each kept actor adds
            // two entries, position first and then rotation.
            var actors = new List<Transform>(GetActors());
            var revertInfos = new List<RevertInfo>();
            foreach (var actor in actors)
            {
                if (actor != null)
                {
                    var transform = actor.GetComponent<Transform>();
                    if (transform != null)
                    {
                        revertInfos.Add(new RevertInfo(this, transform, "position", transform.position));
                        revertInfos.Add(new RevertInfo(this, transform, "rotation", transform.rotation));
                    }
                }
            }
            return revertInfos.ToArray();
        }
    }
}
