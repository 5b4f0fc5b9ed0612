using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Lizards have:
    /// - a required weapon ("spear" for archers, "axe" or "club" otherwise)
    /// - a required body texture ("C" or "D" for archers, "A" or "B" otherwise)
    /// - a variable armor ("helmet", "shield", "shoulderpad", "necklace")
    /// </summary>
    public class LizardController : EnemyController
    {
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the lizard animations.

            // Build a list with all available armor sets.
            // 1. Apply required armor.
            // 2. Optionally apply other armor.
            // NOTE: This doesn't generate all possible combinations.
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.archer)
            {
                // Archers always get the spear; 100 marks required pieces, while the optional
                // armor below uses 50.
                RandomActivateRenderer(Visual, 100, new[] { "Spear_LOD1" });
            }
            else
            {
                RandomActivateRenderer(Visual, 100, new[] { "Axe_LOD1", "Club_LOD1" });
            }
            RandomActivateRenderer(Visual, 50, new[] { "necklace_LOD1" });
            RandomActivateRenderer(Visual, 50, new[] { "Lizard Man-ShoulderPad_LOD1" });
            RandomActivateRenderer(Visual, 50, new[] { "Shield_LOD1" });
            RandomActivateRenderer(Visual, 50, new[] { "Helmet_LOD1" });
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.archer)
            {
                ApplyRandomTexture("BodyLizard", "C", "D");
            }
            else
            {
                ApplyRandomTexture("BodyLizard", "A", "B");
            }
            DestroyInactiveRenderers(Visual);
        }
        /// <summary>
        /// Needs at least one alt, since the chosen index is read straight from alts. Only
        /// renderers whose texture name contains textureName are touched.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    // Picked per renderer, so two matching renderers can get different
                    // alternatives.
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    // Texture names have the form "BodyLizard-Body-A".
                    string textureResourceName = renderer.material.mainTexture.name;
                    // "BodyLizard-Body-A" with alt "D" becomes "BodyLizard-Body-D"; a name with no
                    // '-' becomes just the alt.
                    textureResourceName = textureResourceName.Substring(0, textureResourceName.LastIndexOf("-") + 1) + alt;
                    // For some reason getting the texture from atlas and not directly from Resources path doesn't work...
                    Texture newTexture = Resources.Load<Texture>("Enemies/lizard/" + textureResourceName);
                    // If the asset is missing, Resources.Load gives null and the current texture
                    // stays.
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // LizardController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
