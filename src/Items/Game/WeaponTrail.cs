/*
 * Drives a weapon swing effect in one of two modes. Init must run first. In SmoothTrail mode it
 * sets the blade length for the weapon type, caches the animator and the trail components, and can
 * tint the trail by item rarity. In Particles mode it sets each child particle system to emit a
 * single particle per burst and no continuous stream. EmitSingle then places and rotates the
 * effect for a named swing direction and either plays the swing animation or emits one particle
 * from each system.
 */
using System.Collections;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Cards;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using static PigeonCoopToolkit.Effects.Trails.PCTrailRendererData;

namespace Zenvodor.XQuestARPG1.Items.Game
{
	public class WeaponTrail : CoroutineBehavior
	{
		public enum WeaponTrailModes
		{
			SmoothTrail,
			Particles
		}

		public WeaponTrailModes Mode;

		/// <summary>
		/// Filled only in Particles mode; anim, trail and smoke are filled only in SmoothTrail
		/// mode, which is why EmitSingle branches on Mode the same way.
		/// </summary>
		private ParticleSystem[] particles;

		private Animator anim;

		private PigeonCoopToolkit.Effects.Trails.SmoothTrail trail;
        private PigeonCoopToolkit.Effects.Trails.SmokeTrail smoke;

		public void Init(GameObject parent, GameCardEquipment equip, bool changeColor)
		{
			if(Mode == WeaponTrailModes.SmoothTrail)
			{
                // adjust size
                var sword = gameObject.FindByName("sword");
                if(sword!=null)
                {
                    // Two-handed subcategories get a longer blade offset (7.5) than all other
                    // weapons (6.5).
                    if(equip.EquipmentSubCategory== XQConsts.EquipSubCategories.AxeTH
                        || equip.EquipmentSubCategory== XQConsts.EquipSubCategories.MaceTH
                        || equip.EquipmentSubCategory==XQConsts.EquipSubCategories.SwordTH
                        || equip.EquipmentSubCategory==XQConsts.EquipSubCategories.StaffTH)
                    {
                        sword.transform.localPosition = new Vector3(0, 0, 7.5f);
                    }
                    else
                    {
                        sword.transform.localPosition = new Vector3(0, 0, 6.5f);
                    }
                }

                // change color
				anim = GetComponent<Animator>();
				trail = gameObject.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.SmoothTrail>();
                smoke = gameObject.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.SmokeTrail>();
                if (changeColor)
                {
                    // White remains the colour only if the parse calls below do not overwrite it;
                    // every rarity branch, including the fallback, tries to replace both colours.
                    var color1 = Color.white;
                    var color2 = Color.white;
                    if (equip.Rarity == XQConsts.EquipRarities.B_Uncommon)
                    {
                        ColorUtility.TryParseHtmlString("#F0F26C", out color1);
                        ColorUtility.TryParseHtmlString("#f2f26b", out color2);
                    }
                    else if (equip.Rarity == XQConsts.EquipRarities.C_Rare)
                    {
                        ColorUtility.TryParseHtmlString("#24cd0f", out color1); // green
                        ColorUtility.TryParseHtmlString("#69e95a", out color2);
                    }
                    else if (equip.Rarity == XQConsts.EquipRarities.D_Heroic)
                    {
                        ColorUtility.TryParseHtmlString("#0055e1", out color1); // blue
                        ColorUtility.TryParseHtmlString("#5190f7", out color2);
                    }
                    else if (equip.Rarity == XQConsts.EquipRarities.E_Legendary)
                    {
                        ColorUtility.TryParseHtmlString("#e31212", out color1); // red
                        ColorUtility.TryParseHtmlString("#f45050", out color2);
                    }
                    else if (equip.Rarity == XQConsts.EquipRarities.F_Unique)
                    {
                        ColorUtility.TryParseHtmlString("#931de3", out color1); // purple
                        ColorUtility.TryParseHtmlString("#bb6bf0", out color2);
                    }
                    else
                    {
                        ColorUtility.TryParseHtmlString("#a4a4a4", out color1); // grey
                        ColorUtility.TryParseHtmlString("#ebebeb", out color2);
                    }

                    if (trail != null)
                    {
                        this.ApplyTrailColor(trail.TrailData, color1, color2);
                    }

					if (smoke != null)
					{
						this.ApplyTrailColor(smoke.TrailData, color1, color2);
					}
                }
            }
			else
			{
				particles = GetComponentsInChildren<ParticleSystem>();
				// Continuous emission is set to zero and one burst of one particle is set at time
				// 0, so output comes from the burst or from the manual Emit in EmitSingle.
				for (int i = 0; i < particles.Length; i++)
				{
					ParticleSystem particleSystem = particles[i];
					var main = particleSystem.main;
					main.loop = false;
					main.startRotation3D = false;
					main.startRotation3D = false;
					main.playOnAwake = false;
					main.startSize = new ParticleSystem.MinMaxCurve(1.6f);
					main.simulationSpace = ParticleSystemSimulationSpace.Custom;
					// Each system simulates in its own transform's space, so emitted particles
					// follow the weapon's movement.
					main.customSimulationSpace = particles[i].gameObject.transform;
					var emission = particleSystem.emission;
					emission.enabled = true;
					emission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
					emission.rateOverDistance = new ParticleSystem.MinMaxCurve(0f);
					emission.SetBursts(new ParticleSystem.Burst[1]
					{
						new ParticleSystem.Burst(0f, 1, 1, 1, 0.01f)
                    });
                }
			}
		}

        /// <summary>
        /// Replaces the colours of only the first two gradient keys and keeps their times and any
        /// further keys.
        /// </summary>
        private void ApplyTrailColor(PigeonCoopToolkit.Effects.Trails.PCTrailRendererData trailData, Color color1, Color color2)
        {
            if (trailData.ColorOverLife != null)
            {
                // Gradient.colorKeys gives back an array copy, so changes take effect only when
                // the array is assigned back below.
                var colorKeys = trailData.ColorOverLife.colorKeys;
                if (colorKeys.Length > 0)
                {
                    colorKeys[0].color = color1;
                }

                if (colorKeys.Length > 1)
                {
                    colorKeys[1].color = color2;
                }

                trailData.ColorOverLife.colorKeys = colorKeys;
            }
        }

        public void EmitSingle(float animationLength, string direction, Vector3 offset)
		{
			// Offset is added to a fixed base position of (0, 1.5, 0.2) in the parent's space.
			gameObject.transform.localPosition = new Vector3(0f, 1.5f, 0.2f) + offset;
			Quaternion rotation = Quaternion.Euler(0f, 135f, 0f);
			// A direction string that matches none of these cases keeps the default rotation of
			// (0, 135, 0).
			switch (direction)
			{
			case "LR_UD":
				rotation = Quaternion.Euler(216f, 60f, 0f);
				break;
			case "LR_UD2":
				rotation = Quaternion.Euler(200f, 60f, 0f);
				break;
			case "LR_DU2":
				rotation = Quaternion.Euler(170f, 60f, -10f);
				break;
			case "LR":
				rotation = Quaternion.Euler(180f, 45f, 0f);
				break;
			case "RL_UD":
				rotation = Quaternion.Euler(-35f, 135f, 0f);
				break;
			case "UD_R":
				rotation = Quaternion.Euler(-45f, 160f, -45f);
				break;
			case "UD_L":
				rotation = Quaternion.Euler(250f, 60f, 0f);
				break;
			case "UD_L2":
				rotation = Quaternion.Euler(-105f, 60f, 0f);
				break;
			}
			gameObject.transform.localRotation = rotation;
			gameObject.SetActive(true);
			if (Mode == WeaponTrailModes.SmoothTrail)
			{
				float swingDuration = animationLength * 0.15f;
				// This works out to 1 / animationLength; for example, 0.5 gives a swing duration
				// of 0.075 and an animator speed of 2.
				float swingSpeed = 0.15f / swingDuration;
				anim.speed = swingSpeed;
				anim.Play("SwordSwing");
			}
			else
			{
				foreach (ParticleSystem ps in particles)
				{
					ps.Emit(1);
				}
			}
		}

		/// <summary>
		/// After the delay it turns trail emission off, and the empty catch hides any failure, such
		/// as a missing trail.
		/// </summary>
		private IEnumerator StopTrailEmit(float delay)
		{
			yield return new WaitForSeconds(delay);
			try
			{
				trail.Emit = false;
			}
			catch
			{
			}
		}
	}
}
