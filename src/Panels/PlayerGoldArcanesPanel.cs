/*
 * Displays the current slot's gold and arcanes totals, read fresh from XQContext.Slot on each
 * UpdateCurrentGold call. The method picks one of two panel variants depending on
 * XQContext.IsIAPEnabled() and fills the text fields of the visible pair only. It can then play a
 * short scale pulse on either visible counter. The two buttons raise OpenIAPDialog, with true for
 * gold and false for arcanes.
 */
using System;
using System.Collections;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Panels
{
	public class PlayerGoldArcanesPanel : BaseUI 
	{
		#region Public members

		public delegate void OpenIAPDialogDelegate (bool isGold);

		public event OpenIAPDialogDelegate OpenIAPDialog;

		public Text txtGold;
		public Text txtGoldNoIAP;

		public Text txtArcanes;
		public Text txtArcanesNoIAP;

		public GameObject playerGoldPanel;
		public GameObject playerGoldPanelNoIAP;
		public GameObject playerArcanesPanel;
		public GameObject playerArcanesPanelNoIAP;

		#endregion
		
		#region Public methods

		/// <summary>
		/// The "#,##0" format groups thousands, so 1234567 becomes "1,234,567" with the culture's
		/// separator, and 0 stays "0".
		/// </summary>
		public void UpdateCurrentGold (bool animateGold = false, bool animateArcanes = false)
		{
			if (XQContext.IsIAPEnabled ())
			{
				SetActive (playerGoldPanel, true);
				SetActive (playerGoldPanelNoIAP, false);
				
				SetText (txtGold, XQContext.Slot.PlayerGold.ToString ("#,##0"));

				SetActive (playerArcanesPanel, true);
				SetActive (playerArcanesPanelNoIAP, false);

				SetText (txtArcanes, XQContext.Slot.PlayerArcanes.ToString ("#,##0"));

				if (animateGold || animateArcanes)
				{
					// This stops every running coroutine on this panel, including a pulse on the
					// other counter, before the requested pulses start.
					StopAllCoroutines ();
					
					if (animateGold)
					{
						StartCoroutine (AnimateTxtGold (txtGold));
					}
					if (animateArcanes)
					{
						StartCoroutine (AnimateTxtGold (txtArcanes));
					}
				}
			}
			else
			{
				SetActive (playerGoldPanel, false);
				SetActive (playerGoldPanelNoIAP, true);

				SetText (txtGoldNoIAP, XQContext.Slot.PlayerGold.ToString ("#,##0"));

				SetActive (playerArcanesPanel, false);
				SetActive (playerArcanesPanelNoIAP, true);

				SetText (txtArcanesNoIAP, XQContext.Slot.PlayerArcanes.ToString ("#,##0"));

				if (animateGold || animateArcanes)
				{
					StopAllCoroutines ();
					
					if (animateGold)
					{
						StartCoroutine (AnimateTxtGold (txtGoldNoIAP));
					}
					if (animateArcanes)
					{
						StartCoroutine (AnimateTxtGold (txtArcanesNoIAP));
					}
				}
			}
		}
		
		/// <summary>
		/// Resets the scale to 1 and tweens it to 1.3 over 0.25 s. It then waits 0.25 s and tweens
		/// back to 1 over 0.25 s, so the pulse takes about 0.5 s. A failure in either step is
		/// logged at debug level, and the sequence goes on.
		/// </summary>
		protected IEnumerator AnimateTxtGold (Text txt)
		{
			float time = 0.25f;
			float scale = 1.3f;
			try 
			{
				txt.rectTransform.localScale = new Vector3 (1f, 1f, 1f);
				LeanTween.scale (txt.rectTransform, new Vector3 (scale, scale, scale), time);
			} 
			catch (Exception e) 
			{
				LogHelper.LogDebug ("Error: " + e);
			}

			yield return new WaitForSeconds (time);
			
			try 
			{
				LeanTween.scale (txt.rectTransform, new Vector3 (1f, 1f, 1f), time);
			} 
			catch (Exception e) 
			{
				LogHelper.LogDebug ("Error: " + e);
			}
		}

		/// <summary>
		/// true selects the gold dialog; ButtonIAPArcanesClicked passes false.
		/// </summary>
		public void ButtonIAPGoldClicked ()
		{
			if (OpenIAPDialog != null)
			{
				OpenIAPDialog (true);
			}
		}
		
		public void ButtonIAPArcanesClicked ()
		{
			if (OpenIAPDialog != null)
			{
				OpenIAPDialog (false);
			}
		}
		
		#endregion
	}
}
