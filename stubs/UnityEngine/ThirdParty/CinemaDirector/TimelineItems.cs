// Stand-in for Cinema Director's timeline items (events, actions, actor track groups, item attribute) as the project's cutscene events use them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public enum CutsceneItemGenre { GlobalItem, ActorItem, MecanimItem }

    [AttributeUsage(AttributeTargets.Class)]
    public class CutsceneItemAttribute : Attribute
    {
        public string Category { get; }
        public string Label { get; }
        public CutsceneItemGenre[] Genres { get; }

        public CutsceneItemAttribute(string category, string label, params CutsceneItemGenre[] genres)
        {
            Category = category;
            Label = label;
            Genres = genres;
        }
    }

    /// <summary>Points the items below it at an actor.</summary>
    public class ActorTrackGroup : MonoBehaviour
    {
        public Transform Actor;
    }

    /// <summary>An item of a cutscene's timeline, fired at Firetime seconds after Play.</summary>
    public abstract class TimelineItem : MonoBehaviour
    {
        public float Firetime;

        internal bool HasActiveTrackGroup()
        {
            ActorTrackGroup group = GetComponentInParent<ActorTrackGroup>();
            return group == null || group.enabled;
        }

        /// <summary>The actor of this item's track group, or null when there is none.</summary>
        internal GameObject GetActor()
        {
            ActorTrackGroup group = GetComponentInParent<ActorTrackGroup>();
            return group != null && group.Actor != null ? group.Actor.gameObject : null;
        }
    }

    public abstract class CinemaActorEvent : TimelineItem
    {
        public abstract void Trigger(GameObject Actor);

        public virtual void Reverse(GameObject Actor)
        {
        }

        /// <summary>
        /// Gives one actor at most, the track group's Actor; Cinema Director's multi-actor track
        /// groups can give several.
        /// </summary>
        public List<Transform> GetActors()
        {
            List<Transform> actors = new List<Transform>();
            GameObject actor = GetActor();
            if (actor != null)
            {
                actors.Add(actor.transform);
            }
            return actors;
        }
    }

    public abstract class CinemaGlobalEvent : TimelineItem
    {
        public abstract void Trigger();
    }

    /// <summary>An item that lasts Duration seconds from its Firetime.</summary>
    public abstract class CinemaActorAction : TimelineItem
    {
        public float Duration;

        public virtual void Trigger(GameObject Actor)
        {
        }

        public virtual void UpdateTime(GameObject Actor, float time, float deltaTime)
        {
        }

        public virtual void End(GameObject Actor)
        {
        }
    }

    /// <summary>Keeps the actor looking at LookAtTarget while the action runs.</summary>
    public class TransformLookAtAction : CinemaActorAction
    {
        public GameObject LookAtTarget;

        public override void UpdateTime(GameObject Actor, float time, float deltaTime)
        {
            if (Actor != null && LookAtTarget != null)
            {
                Actor.transform.LookAt(LookAtTarget.transform);
            }
        }
    }
}

namespace CinemaDirector
{
    /// <summary>Cinema Director's enable-game-object event: sets its target active when fired (how a cutscene's end
    /// hands back to the scene, e.g. by activating a complete trigger the scene's code listens to).</summary>
    public class EnableGameObjectGlobal : CinemaGlobalEvent
    {
        public GameObject target;

        public override void Trigger()
        {
            if (target != null)
            {
                target.SetActive(true);
            }
        }
    }
}
