/*
 * Static utilities for language selection, number formatting, rounding, memory cleanup, NavMesh
 * point sampling, safe string formatting and colour building. The two circle samplers make up to
 * 15 random tries and snap each try to the NavMesh. On failure they return false and the last raw
 * point. AI actions such as AIFlee use them to turn a rough goal into a reachable position.
 */
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Common {
	public class XQHelper {

		public static string GetApplicationLanguage() {
			// Any exception while reading the system language is swallowed, and the method falls
			// back to "en".
			try {
				if (Application.systemLanguage == SystemLanguage.Italian) {
					return "it";
				}
				else if (Application.systemLanguage == SystemLanguage.French) {
					return "fr";
				}
				else if (Application.systemLanguage == SystemLanguage.German) {
					return "de";
				}
				else if (Application.systemLanguage == SystemLanguage.Spanish) {
					return "es";
				}
				else if (Application.systemLanguage == SystemLanguage.Russian) {
					return "ru";
				}
			}
			catch { }

			return "en";
		}

		public static string GetCurrentLanguage() {
			// A non-empty culture stored in XQContext wins over the device language.
			if (!string.IsNullOrEmpty(XQContext.CurrentCulture)) {
				return XQContext.CurrentCulture;
			}
			return GetApplicationLanguage();
		}

		public static string FormatValue(int value) {
			return value.ToString("#,##0");
		}

		public static string FormatCost(int value) {
			return XQHelper.FormatCost(value, true);
		}

		public static string FormatCost(int value, bool addSymbol) {
			return value.ToString("#,##0");
		}

		public static float RoundValueUp(float value, float round) {
			// Adds round-1 and then cuts off the remainder. For example, value 7 with round 5
			// gives 11 - 1 = 10, and value 10 stays 10.
			return value + (round - 1) - ((value + (round - 1)) % round);
		}
		public static int RoundValueUp(int value, int round) {
			return value + (round - 1) - ((value + (round - 1)) % round);
		}

		public static void CleanupMemory() {
			// Each step has its own try, so a failure while unloading assets does not skip
			// clearing the animation cache.
			try {
				Resources.UnloadUnusedAssets();
			}
			catch (Exception ex) {
				LogHelper.LogDebug("== ERROR UNLOADING ASSETS: " + ex);
			}
			try {
				AnimationHelper.ClearCache();
			}
			catch {
			}
		}

		public static bool RandomPointInCircle(Vector3 center, float radius, out Vector3 result) {
			var atbs = 15;

			Vector3 randomPoint = Vector3.zero;
			for (int i = 0; i < atbs; i++) {
				// Height stays at center.y and only x and z are randomised. The sample then
				// accepts NavMesh points within 1.5 units.
				Vector2 randInCircle = UnityEngine.Random.insideUnitCircle * radius;
				randomPoint = new Vector3(center.x + randInCircle.x, center.y, center.z + randInCircle.y);

				UnityEngine.AI.NavMeshHit hit;
				if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 1.5f, UnityEngine.AI.NavMesh.AllAreas)) {
					result = hit.position;
					return true;
				}
			}
			LogHelper.LogDebug("WARNING! POINT IN MESH NOT FOUND. Center: " + center);
			result = randomPoint;
			return false;
		}

		public static bool RandomPointOnCircleBounds(Vector3 center, float radius, out Vector3 result) {
			var atbs = 15;

			Vector3 randomPoint = Vector3.zero;
			for (int i = 0; i < atbs; i++) {
				// Normalising the unit-circle vector puts every candidate on the rim at exactly
				// radius, rather than inside the circle.
				Vector2 randInCircle = UnityEngine.Random.insideUnitCircle.normalized * radius;
				randomPoint = new Vector3(center.x + randInCircle.x, center.y, center.z + randInCircle.y);

				UnityEngine.AI.NavMeshHit hit;
				if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 1.5f, UnityEngine.AI.NavMesh.AllAreas)) {
					result = hit.position;
					return true;
				}
			}

			LogHelper.LogDebug("WARNING! POINT IN MESH NOT FOUND. Center: " + center);
			result = randomPoint;
			return false;
		}

		public static string FormatString(string value, params object[] objs) {
			// A malformed template or a mismatched argument count returns the raw template instead
			// of throwing.
			try {
				return string.Format(value, objs);
			}
			catch {
			}

			return value;
		}

		public static string DateToShortDateString(DateTime dt) {
			return dt.ToShortDateString();
		}

		public static string DateToShortTimeString(DateTime dt) {
			return dt.ToShortTimeString();
		}

		public static Color GetColor(float r, float g, float b) {
			// Converts 0..255 channel values into Unity's 0..1 colour range, for example 255 to 1
			// and 128 to about 0.5.
			return new Color(r / 255, g / 255, b / 255);
		}
	}
}
