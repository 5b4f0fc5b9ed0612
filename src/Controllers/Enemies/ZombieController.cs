/*
 * Controls a zombie that can start lying on the floor and get up when activated. Init reads the
 * floor flag from the spawn properties, and InitVisual picks a prefab by variant and then a random
 * texture. Activate sends a floored zombie through two coroutines, a random wait and then a fixed
 * rise time, before the base activation runs. A standing zombie activates at once.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using Zenvodor.XQuestARPG1.Utilities;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class ZombieController : EnemyController
    {
        /// <summary>
        /// Seconds waited after the floor flag is cleared, giving the zombie time to rise before
        /// base activation.
        /// </summary>
        private const float RAISE_TIME_SEC = 1.8f;

        public bool IsOnFloor;

        public override void Init(GameObject enemyGo, Enemy enemy, EnemySpawnProperties spawnProperties)
        {
            this.IsOnFloor = spawnProperties.Bool1;
            base.Init(enemyGo, enemy, spawnProperties);
        }

        public override void InitVisual(GameObject enemyGo)
        {
            var variant = "zombie_regular";
            if (Enemy.EnemyVariant == Common.XQConsts.EnemiesVariants.fat)
            {
                variant = "zombie_fat";
            }
            else if (Enemy.EnemyVariant == Common.XQConsts.EnemiesVariants.strong)
            {
                variant = "zombie_strong";
            }
            var model = Resources.Load("Enemies/zombie/" + variant) as GameObject;
            this.Visual = GameObject.Instantiate(model, enemyGo.transform);
            this.Visual.transform.localPosition = Vector3.zero;

            ApplyRandomColor();
        }

        private void ApplyRandomColor()
        {
            // Any exception here is logged at debug level, and the zombie keeps the prefab's own
            // texture.
            try
            {
                var name = "zombie" + XQGameContext.Rnd.Next(1, 17);
                var t = Resources.Load("Enemies/zombie/" + name) as Texture;
                var r = Visual.GetComponentInChildren<Renderer>();
                r.material.mainTexture = t;
            }
            catch (System.Exception ex)
            {
                LogHelper.LogDebug("Error applying zombie color: " + ex);
            }
        }

        protected override void SetupVisual()
        {
            Engine.AnimationHelper.SetupAnimationClips(this, string.Empty);
            animatorSetBool("IdleFloor", IsOnFloor);
        }

        public override void Activate(AIStatuses status, CharBaseController target)
        {
            // An Idle activation never reaches the base; it only re-applies the floor pose.
            if (status != AIStatuses.Idle)
            {
                if (IsOnFloor)
                {
                    StartCoroutine(DelayActivation(status, target));
                }
                else
                {
                    base.Activate(status, target);
                }
            }
            else
            {
                animatorSetBool("IdleFloor", IsOnFloor);
            }
        }

        private IEnumerator DelayActivation(AIStatuses status, CharBaseController target)
        {
            // The random millisecond count is turned into seconds, so floored zombies activated
            // together get up at different moments.
            var delay = XQGameContext.Rnd.Next(0, 2500) / 1000f;
            yield return new WaitForSeconds(delay);
            // Clearing IsOnFloor makes later Activate calls skip the delay. An Activate made
            // during the random wait still starts another delay chain.
            this.IsOnFloor = false;
            animatorSetBool("IdleFloor", false);
            StartCoroutine(CompleteActivate(status, target));
        }

        private IEnumerator CompleteActivate(AIStatuses status, CharBaseController target)
        {
            yield return new WaitForSeconds(RAISE_TIME_SEC);
            base.Activate(status, target);
        }
    }
}
