/*
 * Shows a breakable prop whole, and on the first BreakObject call swaps in the broken model. It
 * shows the optional effect for effectLength seconds and plays an urn or barrel sound. After
 * WAIT_BEFORE_FADEOUT it sinks the object and destroys it. Awake sets the starting visibility that
 * BreakObject later reverses.
 */
using System.Collections;
using UnityEngine;
using Zenvodor.XQuestARPG1.Game.Scenes;
using Zenvodor.XQuestARPG1.Domain.Chars;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{

	/// <summary>
	/// This BreakableObject can be used for anything breakable in the game... Including chests and urns.
	/// </summary>
	public class BreakableObject : MonoBehaviour
	{

		public int ObjectId;
		public GameObject FullObj;
		public GameObject BrokenObj;
		public GameObject EffectObj;
		public float effectLength;
		public bool HasBeenOpened;
		public virtual bool IsOpenableItem { get { return false; } }
		public bool IsSfxUrn;

		/// <summary>
		/// Both delays use scaled game time, so the object is gone about 5.4 seconds after
		/// breaking.
		/// </summary>
		private const float WAIT_BEFORE_FADEOUT = 3;
		private const float FADEOUT_TIME = 2.4f;

		protected virtual void Awake()
		{
			if (FullObj != null) { FullObj.SetActive(true); }
			if (BrokenObj != null) { BrokenObj.SetActive(false); }
			if (EffectObj != null) { EffectObj.SetActive(false); }
		}

		/// <summary>
		/// BreakableObject behaviour.
		/// </summary>
		public virtual void BreakObject()
		{
			// HasBeenOpened makes every later call a no-op. FullObj and BrokenObj are used without
			// null checks, so both must be assigned.
			if (!HasBeenOpened)
			{
				HasBeenOpened = true;
				FullObj.SetActive(false);
				BrokenObj.SetActive(true);
				if (EffectObj != null)
				{
					EffectObj.SetActive(true);
					StartCoroutine(RemoveEffect());
				}

				if (IsSfxUrn)
				{
					GameScene.Instance.sounds.PlaySfx("Env/UrnBreak");
				}
				else
				{
					GameScene.Instance.sounds.PlaySfx("Env/BarrelBreak");
				}

				StartCoroutine(DestroySelf());
			}
		}

		private IEnumerator DestroySelf()
		{
			yield return new WaitForSeconds(WAIT_BEFORE_FADEOUT);

			Hashtable ht = new Hashtable();
			// Moves the object one unit down over FADEOUT_TIME. The wait below matches that time
			// before the object is destroyed.
			ht.Add("y", -1f);
			ht.Add("time", FADEOUT_TIME);
			ht.Add("oncomplete", "Destroy");
			iTween.MoveBy(gameObject, ht);

			yield return new WaitForSeconds(FADEOUT_TIME);

			//Destroy
			Destroy(gameObject);
		}

		private IEnumerator RemoveEffect()
		{
			yield return new WaitForSeconds(effectLength);
			EffectObj.SetActive(false);
		}

		/// <summary>
		/// Returns the radius of the collider of the object.
		/// Returns 0.5 if not found!
		/// </summary>
		/// <returns></returns>		
		public float GetColliderRadius()
		{
			Collider col = GetComponentInChildren<Collider>();
			if (col != null)
			{
				if (col is CapsuleCollider)
				{
					return ((CapsuleCollider)col).radius;
				}
				else if (col is SphereCollider)
				{
					return ((SphereCollider)col).radius;
				}
				else if (col is BoxCollider)
				{
					Vector3 size = ((BoxCollider)col).size;
					// Uses the larger horizontal half-extent and ignores height. For example, a
					// size of (2, 1, 3) returns 1.5.
					return Mathf.Max((size.x / 2), ((BoxCollider)col).size.z / 2);
				}
			}

			// Reached both when no collider is found in the children and when the first one found
			// is of another collider type.
			return 0.5f;
		}
	}
}
