using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Skeletons have:
    /// - a weapon and an optional shield for "soldier" skeleton
    /// - five random helmets for "soldier" skeleton
    /// - six random shoulder pads for "soldier" skeleton
    /// - a belt for "soldier" and "wizard" skeletons
    /// - a random textured body for all skeletons ("D" for leaders and minibosses)
    /// </summary>
    public class SkeletonController : EnemyController
    {
        /// <summary>
        /// Normal-grade warriors lose all their spells here, before the visual exists; every other
        /// variant and grade keeps them.
        /// </summary>
        public override void InitVisual(GameObject enemyGo)
        {
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.warrior && Enemy.EnemyGrade == XQConsts.EnemiesGrades.normal)
            {
                Enemy.Spells.Clear(); // Do not cast weapon spell if there's no weapon...
            }

            // Get a visual enemy GameObject prefab associated to the XQEnemy.
            GameObject visual = Resources.Load("Enemies/" + Enemy.EnemyType + "_" + Enemy.EnemyVariant) as GameObject;
            // The prefab must exist at "Enemies/<type>_<variant>", or Instantiate gets null and
            // fails. It becomes a child of enemyGo, and the next line puts it at the enemy's
            // origin.
            Visual = (GameObject)Instantiate(visual, enemyGo.transform);
            Visual.transform.localPosition = Vector3.zero;
        }
        protected override void SetupVisual()
        {
            // This default clip setup always runs first. The wizard branch calls it again
            // afterwards with its own clip set.
            AnimationHelper.SetupAnimationClips(this); // Use the skeleton animations.

            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.archer)
            {
                // Build a list with all available armor sets.
                // 1. Apply body armor.
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_arm plate_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_boot_01_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_shoulder pad_03_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_body armor_LOD2" });
                // "D" is left out here because it is reserved for leaders and minibosses below.
                ApplyRandomTexture("BodySkeleton", "A", "B", "C", "E");
            }
            else if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard)
            {
                // Use the wizard skeleton animations.
                AnimationHelper.SetupAnimationClips(this, "Wizard", null, true);

                // Build a list with all available armor sets.
                // 1. Apply weapon (never in arm renderers).
                // 2. Apply body armor.
                // 3. Apply random textures.
                RandomActivateRenderer(Visual, 100, new[] { "skeleton_belt_01_LOD2", "skeleton_belt_02_LOD2" });
                RandomActivateRenderer(Visual, 75, new[] { "skeleton_boot_01_LOD2", "skeleton_leg ring_LOD2" });
                RandomActivateRenderer(Visual, 100, new[] { "skeleton_staff_01", "skeleton_staff_02", "skeleton_staff_03", "skeleton_staff_04", "skeleton_staff_05" });
                // Wizards draw two texture families independently: the body only from B or C, and
                // the robe-like "WizardSkeleton" family from A to C.
                ApplyRandomTexture("BodySkeleton", "B", "C");
                ApplyRandomTexture("WizardSkeleton", "A", "B", "C");
            }
            else
            {
                // Build a list with all available armor sets.
                // 1. Apply weapon (never in arm renderers).
                // 2. Apply shield (never in arm renderers).
                // 3. Apply head armor.
                // 4. Apply body armor.
                RandomActivateRenderer(Visual, 100, new[] { "skeleton_axe_02", "skeleton_axe_03", "skeleton_club_02", "skeleton_hammer_01", "skeleton_sword_01", "skeleton_sword_02", "skeleton_sword_03", "skeleton_sword_gladius" });
                RandomActivateRenderer(Visual, 75, new[] { "shield_01_LOD2", "shield_02_LOD2" });
                RandomActivateRenderer(Visual, 100, new[] { "skeleton_helmet_01_LOD2", "skeleton_helmet_02_LOD2", "skeleton_helmet_03_LOD2", "skeleton_helmet_04_LOD2", "skeleton_helmet_05_LOD2" });
                RandomActivateRenderer(Visual, 100, new[] { "skeleton_shoulder pad_01_LOD2", "skeleton_shoulder pad_02_LOD2", "skeleton_shoulder pad_03_LOD2", "skeleton_shoulder pad_04_LOD2", "skeleton_shoulder pad_05_LOD2", "skeleton_shoulder pad_06_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_knee pad_LOD2" });
                RandomActivateRenderer(Visual, 100, new[] { "skeleton_belt_01_LOD2", "skeleton_belt_02_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_pelvis_armor_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_arm plate_LOD2" });
                RandomActivateRenderer(Visual, 50, new[] { "skeleton_boot_01_LOD2" });
                ApplyRandomTexture("BodySkeleton", "A", "B", "C", "E");
            }

            // Leaders and minibosses have only one texture, and are larger.
            if (Enemy.EnemyGrade == XQConsts.EnemiesGrades.leader || Enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss)
            {
                // This runs after the variant branch, so it replaces whichever body letter was
                // picked there. It can match again because a loaded texture's name still contains
                // "BodySkeleton".
                ApplyRandomTexture("BodySkeleton", "D");
                if (Enemy.EnemyGrade == XQConsts.EnemiesGrades.leader)
                {
                    // The scale is multiplied, not set, so it stacks on the prefab scale: 1.0
                    // becomes 1.15, and 2.0 becomes 2.3.
                    Visual.transform.localScale *= 1.15f;
                }
                else if (Enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss)
                {
                    Visual.transform.localScale *= 1.25f;
                }
            }
            // This must stay last, after every random activation, so that only renderers left off
            // are destroyed.
            DestroyInactiveRenderers(Visual);
        }

        /// <summary>
        /// Each matching renderer draws its own letter, so two body parts can end up with different
        /// textures. alts must not be empty, or indexing into it throws.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                // Reading renderer.material gives this renderer its own material instance, so the
                // texture swap does not affect other enemies sharing the prefab material.
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    // Texture names usually end with a string like "-A".
                    string textureResourceName = renderer.material.mainTexture.name;
                    // This keeps everything up to the last "-" and appends the letter:
                    // "BodySkeleton-A" with "C" gives "BodySkeleton-C". Without a "-", the name
                    // becomes the letter alone.
                    textureResourceName = textureResourceName.Substring(0, textureResourceName.LastIndexOf("-") + 1) + alt;
                    // For some reason getting the texture from atlas and not directly from Resources path doesn't work...
                    Texture newTexture = Resources.Load<Texture>("Enemies/skeleton/" + textureResourceName);
                    // If no texture exists under that name, the current texture stays.
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // SkeletonController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
