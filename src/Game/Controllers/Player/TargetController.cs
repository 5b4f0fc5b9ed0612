using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Controllers;
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Game.Scenes;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    /// <summary>
    /// Picks the hero's attack target and marks it with a highlight. At most one highlight exists
    /// at a time.
    /// </summary>
    public class TargetController : MonoBehaviour
    {
        #region Public properties
        public GameObject CurrentTarget;
        #endregion


        #region Private fields
        private GameObject highlightPrefab;
        /// <summary>
        /// Currently applied highlight
        /// </summary>
        private GameObject currentHighlight;
        /// <summary>
        /// Cooldown timer for next update
        /// </summary>
        private float cooldownTime;
        #endregion

        #region MonoBehaviour functions
        void Awake()
        {
            // Loaded once, and every highlight is an instance of this prefab.
            highlightPrefab = Resources.Load<GameObject>("Particles/CharHighlighter");
        }

        // Update is called once per frame
        void Update()
        {
            //to improve performance, update per 0.2 sec only
            cooldownTime += Time.deltaTime;
            // A 0.2 s period runs the search about five times a second. The timer resets to 0,
            // dropping any overshoot.
            if (cooldownTime >= 0.2f)
            {
                // 90 degrees and 10 units are the sight angle and distance used for automatic
                // targeting.
                UpdateTarget(90f, 10f);
                cooldownTime = 0;
            }
        }
        #endregion


        #region Public functions

        /// <summary>
        /// Sets a target that is in given angle and distance
        /// </summary>
        /// <param name="angle">sight angle of attacker</param>
        /// <param name="distance">sight distance of attacker</param>
        public GameObject UpdateTarget(float angle, float distance)
        {
            // Without a weapon, the target is left as it was and the previous one is returned.
            if (XQContext.Hero.Weapon != null)
            {
                //search target and set at the same time
                GameObject closestTarget = AIUtils.GetClosestAttackTarget(
                    transform,
                    XQConsts.CharParams.SightOffset,
                    angle,
                    distance,
                    XQContext.Layers.HeroAttackTargetMask,
                    XQConsts.CharParams.TargetOffset,
                    XQContext.Layers.HeroAttackIgnoreMask,
                    false,
                    null,
                    XQContext.Hero.Weapon.IsRanged);

                SetCurrentTarget(closestTarget);
            }
            return CurrentTarget;
        }

        public void SetCurrentTarget(GameObject newTarget)
        {
            // Only a change of target touches the highlight and notifies the scene. Setting the
            // same target again, including null, does nothing.
            if (CurrentTarget != newTarget)
            {
                // The highlight moves before CurrentTarget changes, and the scene is told
                // afterwards.
                HighlightCurrentTarget(CurrentTarget, newTarget);

                CurrentTarget = newTarget;
                GameScene.Instance.UpdateCurrentTarget(CurrentTarget);
            }
        }

        /// <summary>
        /// Highlight character visual.
        /// If visual is null, the highlight will be removed if exist.
        /// </summary>
        private void HighlightCurrentTarget(GameObject currentTarget, GameObject newTarget)
        {
            //remove existing highlight
            if (currentHighlight != null)
            {
                // The reference is cleared at once, so a null newTarget leaves no highlight.
                Destroy(currentHighlight);
                currentHighlight = null;
            }

            //apply new highlight
            if (newTarget != null)
            {
                ApplyHighlight(newTarget);
            }
        }

        /// <summary>
        /// Apply highlight on a target
        /// </summary>
        /// <param name="visual">target to be highlighted</param>
        public void ApplyHighlight(GameObject visual)
        {
            try
            {
                if (visual != null)
                {
                    GameObject enemyVisual = visual;

                    // Size is 1.3 for non-enemies and 1.5 for enemies, plus any collider radius
                    // above 0.7. For example, radius 1.2 gives 1.5 + 0.5 = 2.0.
                    var size = 1.3f;
                    var color = Color.blue;
                    var enemyController = visual.GetComponent<EnemyController>();
                    if (enemyController != null)
                    {
                        size = 1.5f;
                        var colliderRadius = enemyController.ColliderRadius - 0.7f;
                        if (colliderRadius > 0)
                        {
                            size = size + colliderRadius;
                        }
                    }

                    // Parented to the target, so it follows the target and is destroyed with it.
                    // It sits 0.02 above the target's origin at uniform scale.
                    currentHighlight = Instantiate(highlightPrefab, enemyVisual.transform);
                    currentHighlight.transform.localPosition = new Vector3(0, 0.02f, 0);
                    currentHighlight.transform.localRotation = Quaternion.identity;
                    currentHighlight.transform.localScale = new Vector3(size, size, size);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Error applying highlight: " + ex);
            }
        }
        #endregion
    }
}
