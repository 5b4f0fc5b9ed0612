/*
 * Two components that each own a Placeholder transform and destroy its object when they are
 * destroyed. The dialogue variant also carries a camera reference, and both carry an IsAlly flag.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class CharPlaceholder : MonoBehaviour
    {
        public Transform Placeholder;
        public bool IsAlly;

        public void DestroyPlaceholder()
        {
            if (Placeholder != null)
            {
                GameObject.Destroy(Placeholder.gameObject);
            }
        }

        /// <summary>
        /// Tying cleanup to OnDestroy removes the placeholder along with this component's object.
        /// </summary>
        private void OnDestroy()
        {
            DestroyPlaceholder();
        }
    }

    public class DialogueCharPlaceholder : MonoBehaviour
    {
        public Transform Placeholder;
        public Camera DialogueCamera;
        public bool IsAlly;

        public void DestroyPlaceholder()
        {
            if (Placeholder != null)
            {
                GameObject.Destroy(Placeholder.gameObject);
            }
        }

        private void OnDestroy()
        {
            DestroyPlaceholder();
        }
    }
}
