/*
 * Gives each wraith a random look when its visual is set up. It hides all renderers except the
 * body, re-enables random clothing, hair and weapon parts, and swaps the body texture. It then
 * lifts and scales the model and destroys the renderers that stayed off. ApplyRandomTexture does
 * the texture swap by replacing whatever follows the last dash in a matching texture name.
 */
using System;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class WraithController : EnemyController
    {
        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
            this.DeactivateAllRenderers(this.Visual, new string[] { "wraith_body_LOD1" });
            this.RandomActivateRenderer(this.Visual, 100, new[] { "wraith_cloth_LOD1", "wraith_dress_LOD1" });
            this.RandomActivateRenderer(this.Visual, 80, new[] { "wraith_sleeve_LOD1", "wraith_wristband_LOD1", "wraith_shoulderpad_LOD1" });
            this.RandomActivateRenderer(this.Visual, 70, new[] { "wraith_scarf_LOD1", "wraith_necklace_LOD1" });
            this.RandomActivateRenderer(this.Visual, 75, new[] { "wraith_hair_LOD1", "wraith_hood_LOD1" });
            // Wizards skip the weapon group entirely.
            if (Enemy.EnemyVariant != Common.XQConsts.EnemiesVariants.wizard)
            {
                this.RandomActivateRenderer(this.Visual, 100, new[] { "wraith_Axe_LOD1", "wraith_scythe_LOD1" });
            }
            this.ApplyRandomTexture("BodyWraith", new[] { "A", "B", "C", "D" });

            var pos = this.Visual.transform.localPosition;
            pos.y = pos.y + 0.05f;
            this.Visual.transform.localPosition = pos;

            // Grade is checked before variant, so a leader or miniboss warrior gets 1.2 or 1.3
            // rather than 1.1. Each factor multiplies the prefab's existing scale.
            if (Enemy.EnemyGrade == Common.XQConsts.EnemiesGrades.leader)
            {
                this.Visual.transform.localScale *= 1.2f;
            }
            else if (Enemy.EnemyGrade == Common.XQConsts.EnemiesGrades.miniboss)
            {
                this.Visual.transform.localScale *= 1.3f;
            }
            else if (Enemy.EnemyVariant == Common.XQConsts.EnemiesVariants.warrior)
            {
                this.Visual.transform.localScale *= 1.1f;
            }

            // Runs last so that all the show and hide choices above are final before unused parts
            // are removed.
            this.DestroyInactiveRenderers(this.Visual);
        }

        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            var renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                if (r.material != null && r.material.mainTexture != null
                    && r.material.mainTexture.name != null
                    && r.material.mainTexture.name.Contains(textureName))
                {
                    var rnd = alts[Common.XQGameContext.Rnd.Next(alts.Length)];
                    var name = r.material.mainTexture.name;
                    // A new letter is drawn for each matching renderer. For example,
                    // "BodyWraith-A" with a pick of C becomes "BodyWraith-C". With no dash,
                    // LastIndexOf returns -1 and the whole name becomes just the letter.
                    name = name.Substring(0, name.LastIndexOf("-") + 1) + rnd;
                    var tex = Resources.Load<Texture>("Enemies/wraith/" + name);
                    if (tex != null)
                    {
                        r.material.mainTexture = tex;
                    }
                }
            }
        }
    }
}
