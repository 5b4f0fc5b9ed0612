/*
 * Runs a modal dialog for renaming a character. SetCurrentCharName fills the input and resets the
 * stored outcome. The confirm or cancel handler records the outcome and hides the window. When the
 * window's transition reaches Hidden, the closed event passes the stored result and name to its
 * listeners.
 */
namespace Zenvodor.XQuestARPG1.Controls {
	using Engine;
	using Engine.Language;
	using Utilities;

	using UnityEngine;
	using UnityEngine.Analytics;
	using UnityEngine.UI;




	public class EditCharNameDialog : BaseUIWindow {

		public delegate void EditCharNameDialogClosedDelegate(EditCharNameDialog dlg, bool result, string newCharName);
		public event EditCharNameDialogClosedDelegate EditCharNameDialogClosed;

		public InputField txtEditName;


		private bool result;
		private string newCharName;



		public void SetCurrentCharName(string name) {
			txtEditName.text = name;

			result = false;
			newCharName = name;
		}

		public void WindowTransitionCompleted(UIWindow win, UIWindow.VisualState state) {
			if (state == UIWindow.VisualState.Hidden) {
				if (EditCharNameDialogClosed != null) {
					EditCharNameDialogClosed(this, result, newCharName);
				}
			}
		}

		public void ButtonConfirmClicked() {
			// Blank or whitespace-only input is ignored, so the window stays open and nothing is
			// recorded.
			if (!string.IsNullOrWhiteSpace(txtEditName.text)) {
				result = true;
				newCharName = txtEditName.text;
				Hide ();
			}
		}

		public void ButtonCancelClicked() {
			// Only the flag is reset; the closed event still carries whatever name
			// SetCurrentCharName or an earlier confirm stored.
			result = false;
			Hide ();
		}

	}

}
