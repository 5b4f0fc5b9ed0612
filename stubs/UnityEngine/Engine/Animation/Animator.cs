// Stand-in for Unity's Animator: no state machine runs; it keeps the parameters set on it (read back by Get*)
// and its settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetInteger(string name, int value) { }
        // No transition consumes a trigger: it stays set (GetBool reads it) until ResetTrigger.
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;

        public void Play(string stateName) { }

        public void Rebind() { }

        // A humanoid's bones: the placeholder model has none of its own, so each is a child of the animator's object.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            Transform bone = transform.Find(humanBoneId.ToString());
            if (bone is null)
            {
                bone = new GameObject(humanBoneId.ToString()).transform;
                bone.SetParent(transform, false);
            }
            return bone;
        }
    }

    public enum HumanBodyBones { LeftHand = 17, RightHand = 18 }
}
