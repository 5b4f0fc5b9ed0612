using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Ogres have:
    /// - a shoulderpad ("shoulderpad_00", "shoulderpad_01", "shoulderpad_02")
    /// - a helmet ("helmelt_01", "helmelt_02", "helmelt_03")
    /// - a weapon ("axe", "club", "hammer", "mace", "morningstar", "sword")
    /// - a body texture ("A"/"B"/"C"/"D" variant)
    /// </summary>
    public class OgreController : EnemyController
    {
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the ogre animations.

            // Build a list with all available armor sets.
            // 1. Apply required armor.
            // 2. Optionally apply other armor.
            RandomActivateRenderer(Visual, 100, new[] { "ogre_shoulderpad_00", "ogre_shoulderpad_01", "ogre_shoulderpad_02" });
            // Shoulderpad, helmet and weapon all use 100, the value for required pieces; ogres
            // have no optional armor call.
            RandomActivateRenderer(Visual, 100, new[] { "ogre_helmelt_01", "ogre_helmelt_02", "ogre_helmelt_03" });
            RandomActivateRenderer(Visual, 100, new[] { "ogre_axe", "ogre_club", "ogre_hammer", "ogre_mace", "ogre_morningstar", "ogre_sword" });
            ApplyRandomTexture("BodyOgre", "A", "B", "C", "D");
            DestroyInactiveRenderers(Visual);
        }
        /// <summary>
        /// Loads the replacement from Resources/Enemies/ogre and needs at least one alt. Each
        /// matching renderer draws its own.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            // Reading renderer.material gives this renderer its own material instance, so the swap
            // does not reach other ogres sharing the asset.
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    // Texture names usually end with a string like "-A".
                    string textureResourceName = renderer.material.mainTexture.name;
                    // "BodyOgre-A" with alt "C" becomes "BodyOgre-C"; only the text after the last
                    // '-' changes.
                    textureResourceName = textureResourceName.Substring(0, textureResourceName.LastIndexOf("-") + 1) + alt;
                    // For some reason getting the texture from atlas and not directly from Resources path doesn't work...
                    Texture newTexture = Resources.Load<Texture>("Enemies/ogre/" + textureResourceName);
                    // Null from Resources.Load means the asset is missing; the renderer keeps its
                    // texture.
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // OgreController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
