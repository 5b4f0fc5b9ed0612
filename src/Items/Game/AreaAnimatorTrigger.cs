using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Controllers.Enemies;

namespace Zenvodor.XQuestARPG1.Items.Game
{

    /// <summary>
    /// This component fires animator triggers and bools on a target npc when the hero enters the area.
    /// </summary>
    public class AreaAnimatorTrigger : MonoBehaviour
	{

		public NpcSimpleController TargetNpc;
		
		public string TriggerName; public string BoolName;
		public bool CanBeTriggeredMultipleTimes;

		void Awake()
		{
			// The region controller is added at runtime and reacts only to objects on the hero
			// layer mask.
			RegionTriggerController rtc = this.gameObject.AddComponent<RegionTriggerController>();
			rtc.SetMask(XQContext.Layers.HeroMask);
			rtc.TriggerEnterered += TriggerController_TriggerEnterered;
		}

		/// <summary>
		/// Called when the hero enters the area
		/// </summary>
		/// <param name="me"></param>
		/// <param name="other"></param>
		private bool TriggerController_TriggerEnterered(GameObject me, Collider other)
		{
			if (TargetNpc != null)
			{
				// Either name can be left empty to skip it. The bool is only ever set to true
				// here, never reset.
				if (!string.IsNullOrEmpty(TriggerName)) { TargetNpc.SetAnimatorTrigger(TriggerName); }
				if (!string.IsNullOrEmpty(BoolName)) { TargetNpc.SetAnimatorBool(BoolName, true); }
			}

			// The result depends only on CanBeTriggeredMultipleTimes, whether or not TargetNpc is
			// set.
			return !CanBeTriggeredMultipleTimes;
		}
	}
}
