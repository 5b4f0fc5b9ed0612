/*
 * Particle-based counterpart of BloodEffect. It sets every child particle system's start color to
 * the target's blood color. Unless it is an explosion, it moves along local z to the hit distance,
 * and it is returned to the pool after 1.1 seconds.
 */
using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Items.Game.Effects
{
    public class BloodEffectParticle : BloodEffectBase
    {
        private const float DESTROY_TIME = 1.1f;

        public bool IsExplosion = false;

        private ParticleSystem[] particles;

        private void Awake()
        {
            LoadParticle();
        }

        private void LoadParticle()
        {
            if (particles == null)
            {
                // Cached once; the list includes a particle system on this object itself, since
                // GetComponentsInChildren also searches the object it is called on.
                particles = gameObject.GetComponentsInChildren<ParticleSystem>();
            }
        }

        public override void Initialize(CharBaseController targetController)
        {
            try
            {
                LoadParticle();

                SetBloodColor(targetController.BloodColor);

                if (!IsExplosion)
                {
                    // Unlike BloodEffect, this moves its own transform rather than a child offset.
                    var radius = targetController.ColliderRadius * targetController.HitCenterOffset;
                    var pos = transform.localPosition;
                    pos.z = radius;
                    transform.localPosition = pos;
                }

                this.DestroyFromPool(DESTROY_TIME);
            }
            catch (Exception e)
            {
                LogHelper.LogDebug("Error blood: " + e);
            }
        }

        private void SetBloodColor(Color c)
        {
            if (particles != null && particles.Length > 0)
            {
                foreach (var p in particles)
                {
                    // The main module is a struct whose property setters write through to the
                    // particle system, so setting startColor on this local copy takes effect.
                    var main = p.main;
                    main.startColor = c;
                }
            }
        }
    }
}
