using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.Language;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Controls
{
    /// <summary>
    /// The dialog asking the player to confirm (Yes/OK) or not (No/Cancel); alerts use it too.
    /// </summary>
    public class ConfirmDialog : BaseUIWindow
    {
        public delegate void ConfirmDialogClosedDelegate(ConfirmDialog dlg, bool result);

        /// <summary>
        /// The event that will fire when the dialog is hidden, with the answer.
        /// </summary>
        public event ConfirmDialogClosedDelegate ConfirmDialogClosed;

        public Text txtTitle;
        public Text txtBody;
        public Button btnYes;
        public Button btnNo;
        public Text txtButtonYes;
        public Text txtButtonNo;

        /// <summary>
        /// The dialog result: true when confirmed.
        /// </summary>
        private bool result;

        /// <summary>
        /// Listeners are added once per instance. A button left unassigned simply has none.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (btnYes != null)
            {
                btnYes.onClick.AddListener(ButtonYesClicked);
            }
            if (btnNo != null)
            {
                btnNo.onClick.AddListener(ButtonNoClicked);
            }
        }

        public void SetTitle(string title)
        {
            SetText(txtTitle, title);
        }

        public void SetBody(string body)
        {
            SetText(txtBody, body);
        }

        /// <summary>
        /// Yes/No answers when true, OK/Cancel when false
        /// </summary>
        public void SetYesNo(bool isYesNo)
        {
            SetText(txtButtonYes, XRes.GetString(isYesNo ? "stdYes" : "stdOk"));
            SetText(txtButtonNo, XRes.GetString(isYesNo ? "stdNo" : "stdCancel"));
        }

        public override void Show()
        {
            // The plain Show animates and plays the sound.
            Show(false, true);
        }

        public void Show(bool instant, bool playSfx)
        {
            // Reset on every show, so a close by anything other than Yes reports false.
            result = false;

            base.Show(instant);

            // The sound needs both the setting switched on and an AudioSource on this object.
            if (playSfx && XQContext.Settings.IsSoundOn)
            {
                AudioSource sound = GetComponent<AudioSource>();
                if (sound != null)
                {
                    sound.Play();
                }
            }
        }

        public void ButtonYesClicked()
        {
            // Set before Hide, because the close event reads it only when hiding completes.
            result = true;
            Hide();
        }

        public void ButtonNoClicked()
        {
            result = false;
            Hide();
        }

        /// <summary>
        /// Occurs when the visibility of the window has changed.
        /// </summary>
        public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state)
        {
            // The answer is sent when the hide transition finishes, not on the click.
            if (state == UIWindow.VisualState.Hidden)
            {
                if (ConfirmDialogClosed != null)
                {
                    ConfirmDialogClosed(this, result);
                }
            }
        }
    }
}
