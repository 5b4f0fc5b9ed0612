/*
 * Dissolves an object over time. Dissolve sets _DissolvePower to 1, and Update lowers it by one
 * per second of scaled time until it reaches -0.1. Each step is written to every material of each
 * enabled child renderer, and updates stop after the final value.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Items.Effects
{
    public class DissolveEffect : MonoBehaviour
    {
        //Renderers of our object
        private Renderer[] rends;
        //In dissolving
        private bool isDissolving;
        //Current factor
        private float currFactor;
        //Start method
        public void Start()
        {
            // Renderers are found once at Start, so a Dissolve before Start only counts down
            // without changing any material.
            rends = this.transform.gameObject.GetComponentsInChildren<Renderer>();
        }

        /// <summary>
        /// Start dissolve
        /// </summary>
        public void Dissolve()
        {
            isDissolving = true;
            // Calling again restarts from the start of the dissolve. Going from 1 to -0.1 takes
            // about 1.1 seconds.
            currFactor = 1;
        }

        /// <summary>
        /// Update color
        /// </summary>
        private void UpdateColor()
        {
            if (this.transform.gameObject != null)
            {
                if (this.transform.gameObject.activeInHierarchy)
                {
                    if (rends != null)
                    {
                        foreach (var rend in rends)
                        {
                            if (rend != null && rend.enabled)
                            {
                                if (rend.sharedMaterials != null)
                                {
                                    foreach (var mat in rend.materials)
                                    {
                                        // Writing through materials gives this renderer its own
                                        // material instances, so objects that share the material
                                        // are not dissolved.
                                        mat.SetFloat("_DissolvePower", currFactor);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //Update method
        private void Update()
        {
            if (!isDissolving)
                return;

            currFactor -= Time.deltaTime * 1f;
            if (currFactor <= -0.1f)
            {
                // Clamps the overshoot so that the final written value is exactly -0.1.
                currFactor = -0.1f;
                isDissolving = false;
            }

            UpdateColor();
        }
    }
}
