// Stand-in for the third-party UI window asset (UIWindow, UIWindowManager) that lives in namespace UnityEngine.UI:
// a window is its GameObject: shown = active, hidden = inactive; the transition completes at once.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIWindow : MonoBehaviour
    {
        public enum VisualState { Shown, Hidden }

        public class TransitionCompleteEvent : UnityEvent<UIWindow, VisualState> { }

        public VisualState m_StartingState = VisualState.Hidden;
        public TransitionCompleteEvent onTransitionComplete = new TransitionCompleteEvent();
        private VisualState m_CurrentVisualState = VisualState.Hidden;
        private bool m_StateSet;

        public bool IsOpen { get { return m_CurrentVisualState == VisualState.Shown; } }

        protected virtual void Awake() { }

        // The starting state applies unless the window was shown or hidden before it started.
        protected virtual void Start()
        {
            if (!m_StateSet) SetState(m_StartingState, false);
        }

        public virtual void Show() { Show(false); }
        public virtual void Show(bool instant) { SetState(VisualState.Shown, true); }
        public virtual void Hide() { Hide(false); }
        public virtual void Hide(bool instant) { SetState(VisualState.Hidden, true); }

        private void SetState(VisualState state, bool notify)
        {
            m_StateSet = true;
            bool changed = m_CurrentVisualState != state;
            m_CurrentVisualState = state;
            gameObject.SetActive(state == VisualState.Shown);
            if (notify && changed) onTransitionComplete.Invoke(this, state);
        }
    }

    // Keeps the windows' escape-key handling in the original asset; the game handles its keys itself.
    public class UIWindowManager : MonoBehaviour
    {
    }
}
