/*
 * Pairs an ally type with a placeholder transform and removes that placeholder on request or when
 * this object is destroyed.
 */
using Zenvodor.XQuestARPG1.Common;
using UnityEngine;

namespace Assets.Scripts.Items.Game
{
	public class AllyQuestCharacter : MonoBehaviour
	{
		public XQConsts.AllyTypes AllyType;
		public Transform Placeholder;

		/// <summary>
		/// Destroys only the placeholder object.
		/// </summary>
		public void DestroyPlaceholder()
		{
			// Unity objects compare equal to null once destroyed, so a second call from OnDestroy
			// does nothing.
			if (Placeholder != null)
			{
				Destroy(Placeholder.gameObject);
			}
		}

		private void OnDestroy()
		{
			DestroyPlaceholder();
		}
	}
}
