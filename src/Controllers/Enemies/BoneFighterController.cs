/*
 * Binds the bone fighter's animation clips and gives each renderer whose texture name contains
 * BoneFighter a random texture from A to D. It needs Visual to be set before SetupVisual runs,
 * since the renderers are collected from it.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BoneFighterController : EnemyController
    {
        public BoneFighterController() { }

        public override bool AnimUseWalkAsRun { get { return true; } }
        public override bool AnimUseIdleAsStun { get { return false; } }

        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this, string.Empty);

            this.ApplyRandomTexture("BoneFighter", "A", "B", "C", "D");
        }

        /// <summary>
        /// Example: a texture named BoneFighter_A with alternative C becomes BoneFighter_C, loaded
        /// from Enemies/bone_fighter. Each matching renderer rolls its own pick, and a missing
        /// texture leaves the renderer unchanged.
        /// </summary>
        private void ApplyRandomTexture(string textureName, params string[] alts)
        {
            Renderer[] rs = this.Visual.GetComponentsInChildren<Renderer>();
            for (int r = 0; r < rs.Length; r++)
            {
                if (rs[r].material != null && rs[r].material.mainTexture != null && rs[r].material.mainTexture.name != null && rs[r].material.mainTexture.name.Contains(textureName))
                {
                    string alt = alts[XQGameContext.Rnd.Next(alts.Length)];
                    string tname = rs[r].material.mainTexture.name;
                    tname = tname.Substring(0, tname.LastIndexOf("_") + 1) + alt;

                    Texture tx = Resources.Load<Texture>("Enemies/bone_fighter/" + tname);
                    if (tx != null) rs[r].material.mainTexture = tx;
                }
            }
        }
    }
}
