using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Orcs have:
    /// - a weapon ("axe", "club", "mace", "morningstar", "scimitar", "sword")
    /// - a required body texture ("A", "B", "C", "D" variants)
    /// - a chest ("avg_cloth1", "avg_cloth2")
    /// - shoes ("avg_shoes1", "avg_shoes2")
    /// - shoulderpad-left ("shoulder_armor_L_1", "shoulder_armor_L_2", "shoulder_armor_L_3")
    /// - shoulderpad-right ("shoulder_armor_R_1", "shoulder_armor_R_2", "shoulder_armor_R_3")
    /// - arm-left ("arm_armor_L" or shield; shield doesn't exist on right arm)
    /// - arm-right ("arm_armor_R" or "wrist_armor_R")
    /// - body ("body_armor")
    /// - knee-left ("knee_armor_L")
    /// - knee-right ("knee_armor_R")
    /// - helmet ("helmet1", "helmet2", "helmet3")
    /// </summary>
    public class OrcController : EnemyController
    {
        /// <summary>
        /// Loads one prefab per type and variant, "Enemies/&lt;type&gt;_&lt;variant&gt;". If it is
        /// missing, visual is null and Instantiate throws.
        /// </summary>
        public override void InitVisual(GameObject enemyGo)
        {
            // Get a visual enemy GameObject prefab associated to the XQEnemy.
            GameObject visual = Resources.Load("Enemies/" + Enemy.EnemyType + "_" + Enemy.EnemyVariant) as GameObject;
            Visual = (GameObject)Instantiate(visual, enemyGo.transform);
            // Places the visual at the parent's origin, whatever position the prefab was saved
            // with.
            Visual.transform.localPosition = Vector3.zero;
        }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the orc animations.

            // Archers get no RandomActivateRenderer calls at all, only the texture pass after the
            // branch.
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.archer)
            {
                // Archers get no extra props.
            }
            else if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard)
            {
                // Use the wizard skeleton animations, though.
                AnimationHelper.SetupAnimationClips(this, "Wizard", null, true);
                // Wizards get a required staff and skip all the troop armor below.
                RandomActivateRenderer(Visual, 100, new[] { "staffA", "staffB", "staffC" });
            }
            else
            {
                // Build a list with all available armor sets.
                // 1. Apply required armor.
                // 2. Optionally apply other armor.
                // NOTE: This doesn't generate all possible combinations.
                RandomActivateRenderer(Visual, 100, new[] { "orc_axe", "orc_club", "orc_mace", "orc_morningstar", "orc_scimitar", "orc_sword" });

                // Cloth.
                RandomActivateRenderer(Visual, 75, new[] { "avg_cloth1", "avg_cloth2" });
                RandomActivateRenderer(Visual, 75, new[] { "avg_shoes1", "avg_shoes2" });

                // Arm and shoulder pies.
                RandomActivateRenderer(Visual, 50, new[] { "orc_shield", "arm_armor_L" });
                // Left and right are separate calls with the same 70; nothing ties one side's
                // choice to the other.
                RandomActivateRenderer(Visual, 70, new[] { "shoulder_armor_L_1", "shoulder_armor_L_2", "shoulder_armor_L_3" });
                RandomActivateRenderer(Visual, 70, new[] { "shoulder_armor_R_1", "shoulder_armor_R_2", "shoulder_armor_R_3" });
                RandomActivateRenderer(Visual, 60, new[] { "arm_armor_R", "wrist_armor_R" });

                // Body and knee armor.
                RandomActivateRenderer(Visual, 50, new[] { "body_armor" });
                RandomActivateRenderer(Visual, 50, new[] { "knee_armor_L" });
                RandomActivateRenderer(Visual, 50, new[] { "knee_armor_R" });

                // Helmets.
                RandomActivateRenderer(Visual, 80, new[] { "helmet1", "helmet2", "helmet3" });
            }
            // Runs for every variant, archers and wizards included, after the branch.
            ApplyRandomTexture("BodyOrc", "A", "B", "C", "D");
            DestroyInactiveRenderers(Visual);
        }
        /// <summary>
        /// Loads from Resources/Enemies/orc; alts needs at least one entry and is drawn per
        /// matching renderer.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    // Texture names have the form "BodyOrc-Body-A".
                    string textureResourceName = renderer.material.mainTexture.name;
                    // "BodyOrc-Body-A" with alt "B" becomes "BodyOrc-Body-B".
                    textureResourceName = textureResourceName.Substring(0, textureResourceName.LastIndexOf("-") + 1) + alt;
                    // For some reason getting the texture from atlas and not directly from Resources path doesn't work...
                    Texture newTexture = Resources.Load<Texture>("Enemies/orc/" + textureResourceName);
                    // A missing asset loads as null and the renderer keeps its texture.
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // OrcController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
