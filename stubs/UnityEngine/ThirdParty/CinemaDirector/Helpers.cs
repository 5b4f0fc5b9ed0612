// Stand-in for Cinema Director's revert helpers: what an item reports it would restore after a cutscene.
using UnityEngine;

namespace CinemaDirector.Helpers
{
    public enum RevertMode { Revert, Finalize }

    public interface IRevertable
    {
        RevertMode EditorRevertMode { get; set; }
        RevertMode RuntimeRevertMode { get; set; }
        RevertInfo[] CacheState();
    }

    public class RevertInfo
    {
        public MonoBehaviour MonoBehaviour { get; }
        public object Instance { get; }
        public string MemberName { get; }
        public object Value { get; }

        public RevertInfo(MonoBehaviour monoBehaviour, object instance, string memberName, object value)
        {
            MonoBehaviour = monoBehaviour;
            Instance = instance;
            MemberName = memberName;
            Value = value;
        }
    }
}
