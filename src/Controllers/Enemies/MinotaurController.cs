using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Minotaurs need running walk to seem more aggressive.
    /// Minotaurs have a swinging pendulum occupying the head so they are slower
    /// (their dynamic collider radius cannot be used here).
    /// Minotaurs don't have different visual variants besides variant textures.
    /// </summary>
    public class MinotaurController : EnemyController
    {
        public override bool AnimUseWalkAsRun { get { return true; } }
        public override bool AnimUseIdleAsStun { get { return false; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the minotaur animations.

            // Apply random skin textures.
            ApplyRandomTexture("Minotauros", "A", "B", "C");
        }
        /// <summary>
        /// Same swap as the other enemy controllers, but with '_' as the separator and
        /// Resources/Enemies/minotaur as the folder. alts needs at least one entry.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    // Drawn per renderer, so separate matching renderers can mix A, B and C.
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    // Texture names have the form "Body_Minotauros_A".
                    string textureResourceName = renderer.material.mainTexture.name;
                    // "Body_Minotauros_A" with alt "C" becomes "Body_Minotauros_C". Splitting on
                    // '-' instead would find none and reduce the name to the alt alone.
                    textureResourceName = textureResourceName.Substring(0, textureResourceName.LastIndexOf("_") + 1) + alt;
                    // NOTE: This doesn't change the atlas. What a nice world we live in...
                    // Ideally we could get the new atlas and simply change the UV coordinates,
                    // but this is Unity3d after all...
                    // For some reason getting the texture from atlas and not directly from Resources path doesn't work...
                    Texture newTexture = Resources.Load<Texture>("Enemies/minotaur/" + textureResourceName);
                    // A missing asset loads as null and the original texture stays.
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // MinotaurController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
