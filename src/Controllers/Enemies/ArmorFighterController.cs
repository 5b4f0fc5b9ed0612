/*
 * Chooses and instantiates one of five armor-fighter prefabs under the enemy's GameObject, then
 * binds animation clips and swaps in a randomly picked texture alternative. InitVisual must run
 * before SetupVisual, because it sets Visual, which ApplyRandomTexture searches, and
 * variantNumber, which selects the texture set. Wizards always take variant 0, and warriors roll
 * one of four body variants.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class ArmorFighterController : EnemyController
    {
        /// <summary>
        /// Shared between InitVisual and SetupVisual so that the texture alternatives match the
        /// prefab that was loaded; it is 0 for wizards and 0 to 3 for warriors.
        /// </summary>
        int variantNumber;

        public ArmorFighterController() { }

        public override bool AnimUseWalkAsRun { get { return true; } }
        public override bool AnimUseIdleAsStun { get { return false; } }

        public override void InitVisual(GameObject enemyGo)
        {
            string prefabName = string.Empty;
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard) //WIZARD
            {
                this.variantNumber = 0;
                prefabName = "armor_fighter_wizard";
            }
            else //WARRIORS
            {
                // Values 1, 2 and 3 pick prefabs B, C and D; any other value keeps A.
                this.variantNumber = XQGameContext.Rnd.Next(4);
                prefabName = "armor_fighter_warrior_A";
                if (this.variantNumber == 1) prefabName = "armor_fighter_warrior_B";
                else  if (this.variantNumber == 2) prefabName = "armor_fighter_warrior_C";
                else if (this.variantNumber == 3) prefabName = "armor_fighter_warrior_D";
            }

            // The path is the shared folder plus the chosen name, e.g.
            // Enemies/armor_fighter/armor_fighter_warrior_C. The instance is parented to enemyGo
            // and placed at zero local position so it sits at the enemy's origin.
            GameObject visual = Resources.Load("Enemies/armor_fighter/" + prefabName) as GameObject;
            this.Visual = Instantiate(visual, enemyGo.transform);
            this.Visual.transform.localPosition = Vector3.zero;
        }

        protected override void SetupVisual()
        {
            if (Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard) //WIZARD
            {
                AnimationHelper.SetupAnimationClips(this, "Wizard");
                this.ApplyRandomTexture("Wizard", "1", "2", "3");
            }
            else //WARRIORS
            {
                AnimationHelper.SetupAnimationClips(this, string.Empty);
                // Each warrior variant has its own number of alternatives: A and D have two, B and
                // C have four. A variantNumber outside 0 to 3 applies none.
                if (this.variantNumber == 0)
                    this.ApplyRandomTexture("Warrior", "A1", "A2");
                else if (this.variantNumber == 1)
                    this.ApplyRandomTexture("Warrior", "B1", "B2", "B3", "B4");
                else if (this.variantNumber == 2)
                    this.ApplyRandomTexture("Warrior", "C1", "C2", "C3", "C4");
                else if (this.variantNumber == 3)
                    this.ApplyRandomTexture("Warrior", "D1", "D2");
            }
        }

        /// <summary>
        /// Touches only renderers whose current main texture name contains textureName, and rolls a
        /// separate alternative for each matching renderer. The part after the last underscore is
        /// replaced, e.g. Warrior_B1 becomes Warrior_B3, and a name with no underscore becomes the
        /// alternative alone. If no texture exists at the built path, the renderer keeps its
        /// current one.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] rs = this.Visual.GetComponentsInChildren<Renderer>();
            for (int r = 0; r < rs.Length; r++)
            {
                // Reading material gives each renderer its own material instance in Unity, so
                // changing mainTexture here does not alter the shared asset.
                if (rs[r].material != null && rs[r].material.mainTexture != null && rs[r].material.mainTexture.name != null && rs[r].material.mainTexture.name.Contains(textureName))
                {
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    string tname = rs[r].material.mainTexture.name;
                    tname = tname.Substring(0, tname.LastIndexOf("_") + 1) + alt;

                    Texture tx = Resources.Load<Texture>("Enemies/armor_fighter/" + tname);
                    if (tx != null) rs[r].material.mainTexture = tx;
                }
            }
        }
    }
}
