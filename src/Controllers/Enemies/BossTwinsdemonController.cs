/*
 * Boss enemy controller that, after the standard clip setup, keeps a single material on its
 * skinned mesh: the first for the wizard variant and the second for every other variant.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class BossTwinsdemonController : EnemyController
    {
        protected override void SetupVisual()
        {
            this.SetupAnimationClips(string.Empty);

            int idx = 1;
            if (this.Enemy.EnemyVariant == XQConsts.EnemiesVariants.wizard)
            {
                idx = 0;
            }

            SkinnedMeshRenderer visualMesh = this.Visual.GetComponentInChildren<SkinnedMeshRenderer>();
            // With fewer than two materials the mesh is left unchanged and an error is logged,
            // since index 1 would not exist.
            if (visualMesh.materials.Length > 1)
            {
                visualMesh.materials = new Material[] { visualMesh.materials[idx] };
            }
            else
            {
                Debug.LogError("BossTwinsdemonController --> WHY ONLY ONE MATERIAL??");
            }
        }
    }
}
