// Stand-in for Cinema Director's Cutscene: plays the events and actions found under it on the simulated clock, then raises CutsceneFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public enum CutsceneState { Inactive, Playing }

    public class CutsceneEventArgs : EventArgs
    {
    }

    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public class Cutscene : MonoBehaviour
    {
        /// <summary>Length in seconds; when not set (0) it ends with its last item.</summary>
        public float Duration;
        public float RunningTime { get; private set; }
        public CutsceneState State { get; private set; }

        public event CutsceneHandler CutsceneFinished;

        private readonly List<TimelineItem> pending = new List<TimelineItem>();
        private readonly List<CinemaActorAction> running = new List<CinemaActorAction>();
        private float endTime;

        public void Play()
        {
            pending.Clear();
            running.Clear();
            pending.AddRange(GetComponentsInChildren<TimelineItem>());
            pending.Sort((a, b) => a.Firetime.CompareTo(b.Firetime));
            endTime = Duration;
            foreach (TimelineItem item in pending)
            {
                CinemaActorAction action = item as CinemaActorAction;
                endTime = Math.Max(endTime, item.Firetime + (action != null ? action.Duration : 0f));
            }
            RunningTime = 0f;
            State = CutsceneState.Playing;
        }

        /// <summary>
        /// Running actions are dropped without End being called, and no cached state is restored,
        /// unlike Cinema Director's Stop.
        /// </summary>
        public void Stop()
        {
            State = CutsceneState.Inactive;
            RunningTime = 0f;
            pending.Clear();
            running.Clear();
        }

        private void Update()
        {
            if (State != CutsceneState.Playing)
            {
                return;
            }

            RunningTime += Time.deltaTime;
            while (pending.Count > 0 && pending[0].Firetime <= RunningTime && State == CutsceneState.Playing)
            {
                TimelineItem item = pending[0];
                pending.RemoveAt(0);
                if (item == null || !item.isActiveAndEnabled || !item.HasActiveTrackGroup())
                {
                    continue;
                }
                if (item is CinemaActorEvent actorEvent)
                {
                    actorEvent.Trigger(actorEvent.GetActor());
                }
                else if (item is CinemaGlobalEvent globalEvent)
                {
                    globalEvent.Trigger();
                }
                else if (item is CinemaActorAction action)
                {
                    action.Trigger(action.GetActor());
                    running.Add(action);
                }
            }

            for (int i = running.Count - 1; i >= 0 && State == CutsceneState.Playing; i--)
            {
                CinemaActorAction action = running[i];
                if (action == null)
                {
                    running.RemoveAt(i);
                    continue;
                }
                float localTime = RunningTime - action.Firetime;
                GameObject actor = action.GetActor();
                if (action.enabled)
                {
                    action.UpdateTime(actor, Math.Min(localTime, action.Duration), Time.deltaTime);
                }
                if (localTime >= action.Duration)
                {
                    running.RemoveAt(i);
                    action.End(actor);
                }
            }

            if (State == CutsceneState.Playing && RunningTime >= endTime && pending.Count == 0 && running.Count == 0)
            {
                State = CutsceneState.Inactive;
                if (CutsceneFinished != null)
                {
                    CutsceneFinished(this, new CutsceneEventArgs());
                }
            }
        }
    }
}
