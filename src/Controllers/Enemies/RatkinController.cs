using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Ratkins have:
    /// - a required body texture ("A", "B", "C" variants)
    /// - a weapon ("dagger" or "sword")
    /// - ganner-only variants which have:
    ///   - a variable gunner armor ("armor")
    ///   - a variable gunner helmet ("helmet")
    /// all required textures have "A", "B" and "C" variants
    /// </summary>
    public class RatkinController : EnemyController
    {
        /// <summary>
        /// Loads "Enemies/&lt;type&gt;_&lt;variant&gt;", one prefab per variant; a missing prefab
        /// leaves visual null and Instantiate throws.
        /// </summary>
        public override void InitVisual(GameObject enemyGo)
        {
            // Get a visual enemy GameObject prefab associated to the XQEnemy.
            GameObject visual = Resources.Load("Enemies/" + Enemy.EnemyType + "_" + Enemy.EnemyVariant) as GameObject;
            Visual = (GameObject)Instantiate(visual, enemyGo.transform);
            Visual.transform.localPosition = Vector3.zero;
        }
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the ratkin animations.

            // The default clip setup above runs first for every variant; archers and wizards then
            // call it again with their own skeleton key.
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.archer)
            {
                // Use the archer skeleton animations.
                AnimationHelper.SetupAnimationClips(this, "Archer", null, true);

                // NOTE: This doesn't generate all possible combinations.
                if (Enemy.EnemyGrade != XQConsts.EnemiesGrades.leader && Enemy.EnemyGrade != XQConsts.EnemiesGrades.miniboss)
                {
                    // Gunner helmet and armor are separate calls, and only troops get them; archer
                    // leaders and minibosses get none.
                    RandomActivateRenderer(Visual, 50, new[] { "Gunner_helmet_LOD" });
                    RandomActivateRenderer(Visual, 50, new[] { "Gunner_armor_LOD" });
                }
            }
            else if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard)
            {
                // Use the wizard skeleton animations.
                AnimationHelper.SetupAnimationClips(this, "Wizard", null, true);
            }
            else
            {
                // Troops, never leaders nor minibosses.
                if (Enemy.EnemyGrade != XQConsts.EnemiesGrades.leader && Enemy.EnemyGrade != XQConsts.EnemiesGrades.miniboss)
                {
                    // Build a list with all available armor sets.
                    // 1. Apply required armor.
                    // 2. Optionally apply other armor.
                    // NOTE: This doesn't generate all possible combinations.
                    RandomActivateRenderer(Visual, 50, new[] { "Ratkin_Warr_Armor_LOD" });
                    RandomActivateRenderer(Visual, 50, new[] { "Ratkin_Warr_Helmet_LOD" });
                    // 100 makes the weapon required for troops, sword or knife; helmet and armor
                    // stay optional.
                    RandomActivateRenderer(Visual, 100, new[] { "Ratkin_Warr_Sword_LOD01", "pirate_knife_01_LOD 1" });
                }
                else
                {
                    // Leaders simply have their armor, but have no helmet, and always carry the sword...
                    RandomActivateRenderer(Visual, 100, new[] { "Ratkin_Warr_Sword_LOD01" });
                }
            }

            // Applies textures.
            ApplyRandomTexture("Shamkin_body_color", "A", "B", "C");
            ApplyRandomTexture("Ratkin_ganner_Armor_color", "A", "B", "C");
            // Troop armor only draws B or C; A is kept for leaders and minibosses below.
            ApplyRandomTexture("Ratkin_Warr_Armor_color", "B", "C");
            ApplyRandomTexture("Ratkin_body_color", "A", "B", "C");

            // Leaders and minibosses use their own armor texture, and are slightly larger.
            if (Enemy.EnemyGrade == XQConsts.EnemiesGrades.leader || Enemy.EnemyGrade == XQConsts.EnemiesGrades.miniboss)
            {
                // Must stay after the B/C pass: the swapped texture still contains
                // "Ratkin_Warr_Armor_color", so this pass matches it again and forces A.
                ApplyRandomTexture("Ratkin_Warr_Armor_color", "A");
                // Multiplies the prefab's scale, e.g. 1 becomes 1.1; applied once per SetupVisual
                // call.
                Visual.transform.localScale *= 1.1f;
            }
            DestroyInactiveRenderers(Visual);
        }

        /// <summary>
        /// Loads from Resources/Enemies/ratkin and splits on '_' rather than '-'. alts needs at
        /// least one entry; each matching renderer draws its own.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    // Texture names have the form "Ratkin_body_color_A".
                    string textureResourceName = renderer.material.mainTexture.name;
                    // "Ratkin_body_color_A" with alt "C" becomes "Ratkin_body_color_C".
                    textureResourceName = textureResourceName.Substring(0, textureResourceName.LastIndexOf("_") + 1) + alt;
                    // For some reason getting the texture from atlas and not directly from Resources path doesn't work...
                    Texture newTexture = Resources.Load<Texture>("Enemies/ratkin/" + textureResourceName);
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // RatkinController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
