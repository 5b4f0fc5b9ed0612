/*
 * Tints a blood hit effect with the target's blood color, pushes it out along local z to the
 * target's hit distance, and schedules its return to the pool. The material cache is filled lazily
 * from child renderers, both in Awake and in Initialize, so Initialize works whichever runs first.
 */
using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Items.Game.Effects
{
    public class BloodEffect : BloodEffectBase
    {
        private const float DESTROY_TIME = 1.1f;
        public Transform offset;
        public bool IsExplosion = false;
        
        /// <summary>
        /// One entry per child renderer, collected once; null means not yet collected.
        /// </summary>
        private Material[] materials;

        private void Awake()
        {
            CheckMaterials();
        }

        private void CheckMaterials()
        {
            if (materials == null)
            {
                var rs = gameObject.GetComponentsInChildren<Renderer>();
                materials = new Material[rs.Length];
                for (int i = 0; i < rs.Length; i++)
                {
                    materials[i] = rs[i].material;
                }
            }
        }

        public override void Initialize(CharBaseController targetController)
        {
            try
            {
                CheckMaterials();
       
                SetBloodColor(targetController.BloodColor);

                if(!IsExplosion)
                {
                    // Hit distance from the target's center: a collider radius of 0.5 and a
                    // HitCenterOffset of 0.8 put the offset child at z = 0.4. Explosions keep
                    // their authored offset.
                    var radius = targetController.ColliderRadius * targetController.HitCenterOffset;
                    var pos = offset.localPosition;
                    pos.z = radius;
                    offset.localPosition = pos;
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
            if (materials != null && materials.Length > 0)
            {
                foreach (var m in materials)
                {
                    // All four channels, alpha included, are overwritten with the blood color.
                    var tc = m.GetColor("_TintColor");
                    tc.r = c.r;
                    tc.g = c.g;
                    tc.b = c.b;
                    tc.a = c.a;
                    m.SetColor("_TintColor", tc);
                }
            }
        }
    }
}
