using Zenvodor.XQuestARPG1.Controls;

namespace Zenvodor.XQuestARPG1.Panels
{
    /// <summary>
    /// The dialog that asks the player to confirm the tutorial.
    /// </summary>
    public class TutorialConfirmDialog : BaseUIWindow
    {
        public enum TutorialDialogResults
        {
            Cancel,
            No,
            Yes
        }

        /// <summary>
        /// The delegate carries no result. Handlers read DialogResult instead.
        /// </summary>
        public delegate void TutorialDialogClosedDelegate();

        /// <summary>
        /// The event that will fire when the dialog is hidden.
        /// </summary>
        public event TutorialDialogClosedDelegate TutorialDialogClosed;

        /// <summary>
        /// The dialog result.
        /// </summary>
        public TutorialDialogResults DialogResult;

        public override void Show()
        {
            base.Show();

            // The result is reset to Cancel on every show, so closing without pressing a button
            // reports Cancel.
            InitGUI();
        }

        /// <summary>
        /// Initializes the graphical user interface.
        /// </summary>
        private void InitGUI()
        {
            try
            {
                DialogResult = TutorialDialogResults.Cancel;
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError("Error: " + ex);
            }
        }

        /// <summary>
        /// BUtton handler
        /// </summary>
        public void ButtonYesClicked()
        {
            DialogResult = TutorialDialogResults.Yes;
            // The result is set before Hide, so close listeners read the chosen value.
            Hide();
        }

        /// <summary>
        /// Button handler
        /// </summary>
        public void ButtonNoClicked()
        {
            DialogResult = TutorialDialogResults.No;
            Hide();
        }

        /// <summary>
        /// Occurs when the cancel button has been pressed
        /// </summary>
        public void ButtonCancelClicked()
        {
            DialogResult = TutorialDialogResults.Cancel;
            Hide();
        }
        
        /// <summary>
        /// Occurs when the visibility of the window has changed.
        /// </summary>
        /// <param name="win">The win.</param>
        /// <param name="state">The state.</param>
        public void WindowTransitionCompleted(UnityEngine.UI.UIWindow win, UnityEngine.UI.UIWindow.VisualState state)
        {
            // Fires on every Hidden transition, with no open-state guard. Listeners may run more
            // than once per show if the window is hidden repeatedly.
            if (state == UnityEngine.UI.UIWindow.VisualState.Hidden)
            {
                if (TutorialDialogClosed != null)
                    TutorialDialogClosed();
            }
        }
    }
}
