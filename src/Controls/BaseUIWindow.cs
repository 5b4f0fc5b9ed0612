using Zenvodor.XQuestARPG1.Engine;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Controls
{
    /// <summary>
    /// Base of the game's windows and dialogs: a UIWindow with the text and visibility helpers of the panels.
    /// </summary>
    public class BaseUIWindow : UIWindow
    {
        /// <summary>
        /// The handler name that a window or one of its parents must declare to receive
        /// transitions.
        /// </summary>
        private const string TRANSITION_HANDLER = "WindowTransitionCompleted";

        protected override void Awake()
        {
            base.Awake();
            // Every window forwards its transitions through NotifyTransitionCompleted. Subclasses
            // that override Awake must call base to keep this.
            onTransitionComplete.AddListener(NotifyTransitionCompleted);
        }

        /// <summary>
        /// Hands the transition to the WindowTransitionCompleted(UIWindow, VisualState) handler of the window itself,
        /// else of the nearest parent holding it (the panel whose Win it is), as the editor wired them
        /// </summary>
        private void NotifyTransitionCompleted(UIWindow win, VisualState state)
        {
            // Walks from this object up through its parents and stops at the first level that has
            // a handler. Every matching component on that level is called.
            for (Transform level = transform; level != null; level = level.parent)
            {
                bool handled = false;
                foreach (MonoBehaviour owner in level.GetComponents<MonoBehaviour>())
                {
                    // Only a public method with exactly these two parameter types matches. Other
                    // overloads are ignored.
                    MethodInfo handler = owner.GetType().GetMethod(TRANSITION_HANDLER, new[] { typeof(UIWindow), typeof(VisualState) });
                    if (handler != null)
                    {
                        var call = (UnityAction<UIWindow, VisualState>)handler.CreateDelegate(typeof(UnityAction<UIWindow, VisualState>), owner);
                        call(win, state);
                        handled = true;
                    }
                }

                if (handled)
                {
                    return;
                }
            }
        }

        protected void SetActive(GameObject obj, bool active) => UIHelper.SetActive(obj, active);

        protected void SetActive(Component obj, bool active) => UIHelper.SetActive(obj, active);

        protected void SetText(Text txt, string text) => UIHelper.SetText(txt, text);
    }
}
