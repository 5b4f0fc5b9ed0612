/*
 * Drives an idle NPC's animator with a random speed and pose, and gives the NPC a ground blob if
 * it lacks one. Awake looks for the animator on the object first and then on its children. Start
 * sets the animator parameters and adds the blob. The Set helpers do nothing when no animator was
 * found.
 */
using Zenvodor.XQuestARPG1.Common;
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
	public class NpcFinalController : MonoBehaviour
	{
		[HideInInspector]
		public Animator Anim;

		public bool UseFixedOption;
		public int FixedOption; // ie. 0

		protected virtual void Awake()
		{
			Anim = gameObject.GetComponent<Animator>();
			if (Anim == null)
			{
				Anim = gameObject.GetComponentInChildren<Animator>();
			}
		}

		void Start()
		{
			SetAnimation();
			CreateBlob();
		}

		void CreateBlob()
		{
			try
			{
				var blob = gameObject.FindByName("Blob");
				// An existing child named Blob prevents a second blob from being added.
				if (blob == null)
				{
					var res = Resources.Load<GameObject>("GameScene/Characters/Blob");
					if (res != null)
					{
						var blobGo = Instantiate(res, gameObject.transform);
						var pos = Vector3.zero;
						pos.y = 0.01f;
						blobGo.transform.localPosition = pos;
						blobGo.transform.localRotation = Quaternion.identity;
						blobGo.transform.localScale = new Vector3(15, 15, 15);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR CREATING BLOB: " + ex);
			}
		}

		void SetAnimation()
		{
			// An integer draw divided by 100 gives a fractional speed; for example, a draw of 72
			// gives 0.72.
			var speed = XQGameContext.Rnd.Next(50, 90) / 100f;
			SetAnimatorFloat("AnimSpeed", speed);
			var option = UseFixedOption ? FixedOption : XQGameContext.Rnd.Next(6);
			SetAnimatorInt("Option", option);
			// The trigger is set last so the animator switches with the speed and option already
			// in place.
			SetAnimatorTrigger("ChangeAnim");
		}

		public void SetAnimatorFloat(string parameter, float value)
		{

			if (Anim != null)
			{
				Anim.SetFloat(parameter, value);
			}
		}

		public void SetAnimatorBool(string parameter, bool value)
		{

			if (Anim != null)
			{
				Anim.SetBool(parameter, value);
			}
		}

		public void SetAnimatorInt(string parameter, int value)
		{

			if (Anim != null)
			{
				Anim.SetInteger(parameter, value);
			}
		}

		public void SetAnimatorTrigger(string trigger)
		{

			if (Anim != null)
			{
				Anim.SetTrigger(trigger);
			}
		}

		private void ActivateEffect()
		{
		}

		private void ActivateCharacterEffect()
		{
		}

		private void ActivateCharacterEffect2()
		{
		}

		private void ActivateAdditionalEffect()
		{
		}
	}
}
