// Stand-in for Unity's legacy Animation component and its AnimationState entries: a placeholder holds no states;
// it keeps which one was played.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TrackedReference { }

    public class AnimationState : TrackedReference
    {
        public string name { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();

        private string playing;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => playing == name;

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }
}
