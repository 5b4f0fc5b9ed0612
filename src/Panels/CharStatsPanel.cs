/*
 * Shows a hero's stats and lets the player spend available stat points. SetCurrentCharacter stores
 * the hero, clears its pending edits and draws everything through LoadCharStats, which in turn
 * rebuilds the detail grids. Each point spent is added both to the hero's applied user stats and
 * to EditStats, which tracks this session's pending increments. Cancelling subtracts EditStats
 * from the applied values and refunds the points. After any change the panel redraws from the hero
 * again, and it may notify listeners through HeroEquipmentUpdated when the hero's equipment check
 * reports a change.
 */
using Zenvodor.XQuestARPG1.Utilities;
namespace Zenvodor.XQuestARPG1.Panels {

	using Common;
	using Controls;
	using Domain.Chars;
	using Domain.Character;
	using Engine;
	using Engine.Language;
	using Items.Base;

	using UnityEngine;
	using UnityEngine.UI;

	using System;



	public class CharStatsPanel : BaseUI {

		public delegate void HeroEquipmentUpdatedDelegate();

		/// <summary>
		/// Raised after a stat cancel, only when the hero's CheckHeroesEquipment call returns true.
		/// </summary>
		public event HeroEquipmentUpdatedDelegate HeroEquipmentUpdated;


		public Text txtCharName;
		public Text txtCharLevel;
		public Text txtCharXp;
		public Text txtStatsStr;
		public Text txtStatsDex;
		public Text txtStatsInt;
		public Text txtStatsCon;
		public GameObject pnlStatsPoints;
		public Text txtStatsPoints;
		public Button btnIncreaseStatsStr;
		public Button btnIncreaseStatsDex;
		public Button btnIncreaseStatsInt;
		public Button btnIncreaseStatsCon;
		public Button btnStatsCancel;
		public Button btnStatsRespec;
		public Button btnEditCharName;
		public Button btnStatsDetails;
		public Text txtCharHp;
		public Text txtCharMp;
		public Text txtCharAttack;
		public Text txtCharDefense;

		public ConfirmDialog dlgConfirmRespec;


		private Hero currentHero;
		/// <summary>
		/// Computed once in SetCurrentCharacter and used by LoadCharStats for the points panel's
		/// visibility; spending points does not recompute it.
		/// </summary>
		private bool hasPointsAvailable;
		/// <summary>
		/// Toggled by ButtonStatsDetailsClicked and starts false, so the details panel is hidden on
		/// load.
		/// </summary>
		private bool isStatsDetailsVisible;


		public GameObject pnlStatsDetails;
		public GameObject gridStatsDetails;
		public GameObject gridInfoDetails;
		public GameObject statsDetailsTextPrefab;
		public GameObject statsInfoTextPrefab;



		void Awake() {
			InitUI();
		}

		private void InitUI() {
			try {
				isStatsDetailsVisible = false;
				SetActive(pnlStatsDetails, isStatsDetailsVisible);
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}


		#region Update Character

		public void SetCurrentCharacter(Hero hero) {
			currentHero = hero;
			// A fresh StdStats starts pending edits at zero, so Cancel can only undo points spent
			// since this call.
			currentHero.EditStats = new StdStats();
			hasPointsAvailable = (hero.AvailableStatsPoints > 0);

			LoadCharStats();
		}

		public void UpdateHeroName(string newCharName) {
			try {
				txtCharName.text = newCharName;
			} catch (Exception ex) {
				LogHelper.LogDebug("Error: " + ex);
			}
		}

		/// <summary>
		/// Redraws every field from currentHero; it does nothing if no hero is set, and it catches
		/// and logs any exception.
		/// </summary>
		public void LoadCharStats() {
			try {
				if (currentHero != null) {
					txtCharName.text = currentHero.Name;
					txtCharLevel.text = "" + currentHero.CharLevel;

					if (currentHero != null) {
						Hero c = currentHero;
						txtCharXp.text = "" + c.CurrentXP + "/" + c.NextLevelRequiredXP;
					} else {
						txtCharXp.gameObject.SetActive(false);
					}

					pnlStatsPoints.SetActive(hasPointsAvailable);
					txtStatsPoints.text = currentHero.AvailableStatsPoints.ToString();

					// The four increase buttons are shown only while at least one point remains.
					if (currentHero.AvailableStatsPoints <= 0) {
						btnIncreaseStatsStr.gameObject.SetActive(false);
						btnIncreaseStatsDex.gameObject.SetActive(false);
						btnIncreaseStatsInt.gameObject.SetActive(false);
						btnIncreaseStatsCon.gameObject.SetActive(false);
					} else {
						btnIncreaseStatsStr.gameObject.SetActive(true);
						btnIncreaseStatsDex.gameObject.SetActive(true);
						btnIncreaseStatsInt.gameObject.SetActive(true);
						btnIncreaseStatsCon.gameObject.SetActive(true);
					}

					// Cancel is offered only when some pending increment exists in EditStats.
					if (currentHero.EditStats.Str > 0 || currentHero.EditStats.Int > 0 || currentHero.EditStats.Dex > 0 || currentHero.EditStats.Con > 0) {
						btnStatsCancel.gameObject.SetActive(true);
					} else {
						btnStatsCancel.gameObject.SetActive(false);
					}

					// The respec button is always hidden by this redraw.
					btnStatsRespec.gameObject.SetActive(false);

					StdStats curStats = currentHero.GetCurrentStats();
					SetStatsText(txtStatsStr, curStats.Str, curStats.IsStrIncreased);
					SetStatsText(txtStatsDex, curStats.Dex, curStats.IsDexIncreased);
					SetStatsText(txtStatsInt, curStats.Int, curStats.IsIntIncreased);
					SetStatsText(txtStatsCon, curStats.Con, curStats.IsConIncreased);

					txtCharHp.text = currentHero.GetMaxHealthPoints().ToString();
					txtCharMp.text = currentHero.GetMaxMagicPoints().ToString();

					txtCharAttack.text = currentHero.GetCurrentDamagePerSecond(false).ToString("0.0");
					txtCharDefense.text = currentHero.GetCurrentArmor().ToString();


					LoadStatsDetails();
				}
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

		/// <summary>
		/// Clears both grids first so repeated loads do not stack duplicate rows, then adds a
		/// computed stats list and an explanatory list of what each attribute contributes.
		/// </summary>
		private void LoadStatsDetails() {
            try {
				UIHelper.DestroyChildren(gridStatsDetails.transform);
				UIHelper.DestroyChildren(gridInfoDetails.transform);


				int[] damages = currentHero.GetCurrentDamage(false);
				// The first two entries of the damage array are shown as a range, for example "12
				// - 18".
				AddStats(XRes.GetString("charStatsDamage") + ": " + damages[0] + " - " + damages[1]);

				//elemental 
				bool hasColdDamage = false;
				bool hasFireDamage = false;
				bool hasShockDamage = false;
				bool hasPosionDamage = false;
				int elemtalDamage = currentHero.GetElementalDamage(out hasColdDamage, out hasFireDamage, out hasShockDamage, out hasPosionDamage);
				AddStats(XRes.GetString("charStatsElemental") + ": " + elemtalDamage);

				string damagePerSec;
				float dps = currentHero.GetCurrentDamagePerSecond(false);
				damagePerSec = dps.ToString("0.0");
				AddStats(XRes.GetString("charStatsDps") + ": " + damagePerSec);
				// Empty row acts as a visual gap between the damage group and the defense group.
				AddStats("");


				int currentArmor = currentHero.GetCurrentArmor();
				AddStats(XRes.GetString("charStatsArmor") + ": " + currentArmor);

				// The factor is shown as a whole percent: 0.153 becomes 15.3 and is displayed as
				// "15%".
				float dmgRed = currentHero.GetCurrentDamageReduction() * 100f;
				AddStats(XRes.GetString("charStatsDmgRed") + ": " + dmgRed.ToString("0") + "%");


				AddStats(XRes.GetString("charStatsHP") + ": " + currentHero.GetMaxHealthPoints());
				AddStats(XRes.GetString("charStatsMP") + ": " + currentHero.GetMaxMagicPoints());
				AddStats(XRes.GetString("charStatsHPRegen") + ": " + currentHero.GetRegenHpPerSecond().ToString("0.0") + "/" + XRes.GetString("charStatsSeconds"));
				AddStats(XRes.GetString("charStatsMPRegen") + ": " + currentHero.GetRegenMpPerSecond().ToString("0.0") + "/" + XRes.GetString("charStatsSeconds"));
				AddStats(XRes.GetString("charStatsBlockPct") + ": " + currentHero.GetBlockPct() + "%");
				AddStats(XRes.GetString("charStatsDodgePct") + ": " + currentHero.GetDodgePct() + "%");
				AddStats(XRes.GetString("charStatsCritPct") + ": " + currentHero.GetCriticalPct() + "%");
				AddStats(XRes.GetString("charStatsMissPct") + ": " + currentHero.GetMissPct() + "%");
				AddStats(XRes.GetString("charStatsMoveSpeed") + ": " + (currentHero.GetMoveSpeedFactor() * 100).ToString("0") + "%");
				AddStats(XRes.GetString("charStatsAtkSpeed") + ": " + (currentHero.GetAttackSpeedFactor() * 100).ToString("0") + "%");
				AddStats(XRes.GetString("charStatsLifeLeech") + ": " + (currentHero.GetLifeLeechFactor() * 100).ToString("0") + "%");
				AddStats(XRes.GetString("charStatsMagicLeech") + ": " + (currentHero.GetManaLeechFactor() * 100).ToString("0") + "%");
				AddStats(XRes.GetString("charStatsGoldFound") + ": " + (currentHero.GetCurrentGoldFactor() * 100).ToString("0") + "%");
				// The luck factor is shown as a bonus on top of 100%: a factor of 0.25 gives
				// "125%".
				AddStats(XRes.GetString("charStatsDropLuck") + ": " + ((1f + currentHero.GetCurrentLuckFactor()) * 100).ToString("0") + "%");


				StdStats stats = currentHero.GetCurrentStats();
				// These contribution lines use fixed multipliers here, not Hero methods. For Str
				// 30, the line shows +30 percent damage.
				float dmgFromStr = stats.Str * 0.01f * 100f;
				AddInfo(XRes.GetString("charStatsStrengthAdd") + " +" + dmgFromStr.ToString("0") + " " + XRes.GetString("charStatsPctDamage"));

				// For Dex 20, crit and dodge each show +1.6 and attack speed shows 20 * 0.3 = +6
				// percent.
				float crtFromDex = stats.Dex * 0.08f;
				AddInfo(XRes.GetString("charStatsDexterityAdds") + " +" + crtFromDex.ToString("0.0") + " " + XRes.GetString("charStatsPctCritical"));

				float dodgeFromDex = stats.Dex * 0.08f;
				AddInfo(XRes.GetString("charStatsDexterityAdds") + " +" + dodgeFromDex.ToString("0.0") + " " + XRes.GetString("charStatsPctDodge"));

				float atkSpeedFromDex = stats.Dex * 0.003f * 100f;
				AddInfo(XRes.GetString("charStatsDexterityAdds") + " +" + atkSpeedFromDex.ToString("0") + " " + XRes.GetString("charStatsPctAtkSpeed"));


				// For Int 12, MP shows +120 and regen shows 0.36, which is displayed as "0.4".
				int mpFromInt = stats.Int * 10;
				AddInfo(XRes.GetString("charStatsIntelligenceAdd") + " +" + mpFromInt.ToString("0") + " " + XRes.GetString("charStatsMP"));

				float mpRegenFromInt = stats.Int * 0.03f;
				AddInfo(XRes.GetString("charStatsIntelligenceAdd") + " +" + mpRegenFromInt.ToString("0.0") + " " + XRes.GetString("charStatsMPSecRegen"));


				// For Con 15, HP shows +150.
				int hpFromCon = stats.Con * 10;
				AddInfo(XRes.GetString("charStatsConstitutionAdd") + " +" + hpFromCon.ToString("0") + " " + XRes.GetString("charStatsHP"));

            } catch (Exception ex) {
				LogHelper.LogDebug("ERROR:" + ex);
            }
        }

		/// <summary>
		/// Each line is a new instance of the prefab under the grid; the prefab must carry a Text
		/// component.
		/// </summary>
		private void AddStats(string text) {
			var go = Instantiate(statsDetailsTextPrefab, gridStatsDetails.transform) as GameObject;
			Text txt = go.GetComponent <Text>();
			txt.text = text;
		}

		private void AddInfo(string text) {
			var go = Instantiate(statsInfoTextPrefab, gridInfoDetails.transform) as GameObject;
			Text txt = go.GetComponent <Text>();
			txt.text = text;
		}

		/// <summary>
		/// Values flagged as increased get one fixed colour and all others get a second colour.
		/// </summary>
		private void SetStatsText(Text txt, int value, bool isIncreased) {
			txt.text = value.ToString();

			if (isIncreased) {
				txt.color = new Color(0.45f, 0.4f, 1f, 1f);
			} else {
				txt.color = new Color(0.95f, 0.5f, 0.12f, 1f);
			}
		}
			
		public void ButtonIncreaseSTRClicked() {
			IncreaseStats(true, false, false, false);
		}

		public void ButtonIncreaseINTClicked() {
			IncreaseStats(false, true, false, false);
		}
			
		public void ButtonIncreaseDEXClicked() {
			IncreaseStats(false, false, true, false);
		}
			
		public void ButtonIncreaseCONClicked() {
			IncreaseStats(false, false, false, true);
		}

		/// <summary>
		/// The flag order is STR, INT, DEX, CON, so the DEX button passes its true third. At most
		/// one point is spent per call, and nothing happens when no points remain. Each increment
		/// updates both the applied user stat and the pending EditStats count, which Cancel relies
		/// on to undo it.
		/// </summary>
		private void IncreaseStats(bool incSTR, bool incINT, bool incDEX, bool incCON) {
			try {
				Hero c = currentHero;
				if (c.AvailableStatsPoints > 0) {
					if (incSTR) {
						c.EditStats.Str++;
						c.Stats.UserStr++;
					}

					if (incINT) {
						c.EditStats.Int++;
						c.Stats.UserInt++;
					}

					if (incDEX) {
						c.EditStats.Dex++;
						c.Stats.UserDex++;
					}

					if (incCON) {
						c.EditStats.Con++;
						c.Stats.UserCon++;
					}

					c.AvailableStatsPoints--;

					LoadCharStats();
				}
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

		public void ButtonCancelStatsClicked() {
			try {
				Hero c = currentHero;

				// Undoes exactly the pending increments and refunds them: two STR and one CON
				// spent gives back 3 points.
				c.Stats.UserStr -= c.EditStats.Str;
				c.Stats.UserInt -= c.EditStats.Int;
				c.Stats.UserDex -= c.EditStats.Dex;
				c.Stats.UserCon -= c.EditStats.Con;
				c.AvailableStatsPoints += c.EditStats.Str + c.EditStats.Int + c.EditStats.Dex + c.EditStats.Con;
				// Resetting the pending edits ensures a second cancel refunds nothing.
				c.EditStats = new StdStats();

				LoadCharStats();

				// The redraw happens before the equipment check, and listeners are told only when
				// that check returns true.
				if (c.CheckHeroesEquipment()) {
					if (HeroEquipmentUpdated != null) {
						HeroEquipmentUpdated();
					}
				}
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

		public bool IsDialogOpen() {
			// True only when the respec dialog is assigned, reports itself open, and is active in
			// the hierarchy.
			return dlgConfirmRespec != null && dlgConfirmRespec.IsOpen && dlgConfirmRespec.gameObject.activeInHierarchy;
		}

		public void ButtonRespecStatsClicked() {
			try {
				dlgConfirmRespec.Show();
			} catch (Exception ex) {
				LogHelper.LogException(ex);
			}
		}

        #endregion



        #region UI elements interaction

        public void ButtonStatsDetailsClicked()
        {
            try {
				// Each click flips the details panel between shown and hidden.
				isStatsDetailsVisible = !isStatsDetailsVisible;
				SetActive(pnlStatsDetails, isStatsDetailsVisible);
            } catch (Exception ex) {
                LogHelper.LogException(ex);
            }
        }
        #endregion
    }
}
