/*
 * Gives a short flash that fades out. Blink sets a light factor of 5, and Update lowers it by
 * BLINK_TIME_FACTOR per second down to 1. Each step is written to _LightFactor on every material
 * of each enabled child renderer.
 */
using UnityEngine;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Items.Effects
{
    public class BlinkerEffect : MonoBehaviour
    {
        //Renderers of our object
        private Renderer[] rends;
        //Blink time factor
        private const float BLINK_TIME_FACTOR = 17f;
        //In power blinking
		private bool isBlinking;
		//Current factor
		private float currFactor;
        //Start method
        public void Start()
        {
            // Renderers are gathered once, so children added later are not updated. A Blink before
            // Start only counts down, with nothing written to materials.
            rends = this.transform.gameObject.GetComponentsInChildren<Renderer>();
        }
        public void Blink()
        {
            isBlinking = true;
            // Calling again mid-fade restarts at full strength. The fade from 5 to 1 takes 4/17,
            // or about 0.24 seconds.
            currFactor = 5;
        }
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
                                    // Accessing materials gives this renderer its own instances,
                                    // so other objects that share the material do not flash.
                                    foreach (var mat in rend.materials)
                                    {
										mat.SetFloat("_LightFactor", currFactor);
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
            if (!isBlinking)
                return;

            // Scaled time is used, so the fade stops while the game is paused.
            currFactor -= Time.deltaTime * BLINK_TIME_FACTOR;
            if (currFactor <= 1)
            {
                // Clamping means the last write is exactly 1 before updates stop.
                currFactor = 1;
                isBlinking = false;
            }

            UpdateColor();
        }
    }
}
