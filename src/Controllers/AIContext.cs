/*
 * Records a one-time initialisation flag. Repeat calls to Initialize do nothing, and nothing else
 * happens on first call.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers {
	public class AIContext {
		public static bool IsInitialized;
        
		public static void Initialize() {
			if (!IsInitialized) {
				IsInitialized = true;
			}
		}
	}
}
