/*
 * Makes a chest that opens only once. Awake caches the child Animator and BoxCollider, adds a
 * DissolveEffect and creates a minimap icon. BreakObject plays the open trigger, removes the icon
 * and starts DestroySelf, which disables colliders, spawns opening particles, dissolves the object
 * and then destroys it.
 */
using System.Collections;
using System;

using UnityEngine;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items;
using Zenvodor.XQuestARPG1.Items.Effects;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Game;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{

	public class OpenableObject
		: BreakableObject
	{

		/// <summary>
		/// These delays run one after another, so the object is destroyed about 0.2 + 2.5 + 2.0 =
		/// 4.7 seconds after it opens.
		/// </summary>
		private const float WAIT_BEFORE_PARTICLES = 0.2f;
		private const float WAIT_BEFORE_FADEOUT = 2.5f;
		private const float FADEOUT_TIME = 2.0f;

		private Animator anim;
		private DissolveEffect dissolver;

		private BoxCollider mainCollider;

		public override bool IsOpenableItem { get { return true; } }


		#region Initialize

		protected override void Awake()
		{
			anim = this.GetComponentInChildren<Animator>();
			dissolver = this.gameObject.AddComponent<DissolveEffect>();
			mainCollider = this.gameObject.GetComponentInChildren<BoxCollider>();

			try
			{
				LevelHelper.CreateMinimapIcon(this.gameObject, "chest");
			}
			catch (Exception exError)
			{
				LogHelper.LogDebug("Error: " + exError);
			}
		}

		#endregion

		public override void BreakObject()
		{
			try
			{
				if (!HasBeenOpened)
				{
					// The flag is set before the coroutine starts, so later hits on the object
					// start no second DestroySelf.
					HasBeenOpened = true;
					if (anim != null)
					{
						anim.SetTrigger("OpenTrigger");
					}

					StartCoroutine(DestroySelf());

					var mapIcon = this.GetComponent<DMM.DMMapIcon>();
					if (mapIcon != null)
					{
						UnityEngine.Object.Destroy(mapIcon);
					}
				}
			}
			catch (Exception exError)
			{
				LogHelper.LogDebug("Error: " + exError);
			}
		}

		private IEnumerator DestroySelf()
		{
			// The layer change and disabled colliders take effect at once, before the first wait,
			// so the open chest stops taking hits.
			this.gameObject.SetLayerRecursively(XQContext.Layers.BreakablesOpened);
			Collider[] colliders = this.gameObject.GetComponentsInChildren<Collider>();
			foreach (Collider col in colliders)
			{
				col.enabled = false;
			}

			yield return new WaitForSeconds(WAIT_BEFORE_PARTICLES);

			//Частички открытия
			var FX_prefab = Resources.Load("Particles/Effects/OpenableOpen") as GameObject;
			if (FX_prefab != null)
			{
				var particles = Instantiate(FX_prefab, transform);
				particles.transform.localPosition = Vector3.zero;
				if (mainCollider != null)
				{
					// Puts the effect over the collider's centre in X and Z, at the object's local
					// ground height.
					particles.transform.localPosition = new Vector3(mainCollider.center.x, 0.0f, mainCollider.center.z);
				}
			}

			yield return new WaitForSeconds(WAIT_BEFORE_FADEOUT);

			// The mobile dissolve shader is applied first, so Dissolve has a material to fade.
			GameUtils.ApplyMobileDissolveShader(this.gameObject);
			dissolver.Dissolve();

			yield return new WaitForSeconds(FADEOUT_TIME);

			Destroy(this.gameObject);
		}

	}
}
