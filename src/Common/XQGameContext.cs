/*
 * Holds one System.Random shared by the whole process, plus a coin flip and a percentage roll that
 * the AI actions use.
 */
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Common {
	public class AutoModeHeroSpell {
		public XQConsts.SpellCardTypes SpellType;
		public int PctToCast;
	}
	public class XQGameContext {
		public static System.Random Rnd = new System.Random();

		public static bool RndBool() {
			return Rnd.Next(2) == 1;
		}

		public static bool RndPct(int pct) {
			// The roll is 0..100 inclusive, so pct 30 passes on 31 of 101 values, -1 never passes
			// and 100 always passes.
			return Rnd.Next(101) <= pct;
		}
	}
}
