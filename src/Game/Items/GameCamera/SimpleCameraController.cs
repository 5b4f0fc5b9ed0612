/*
 * Shakes the camera's rotation with iTween and keeps the IsShaking flag true while the shake runs.
 * Both the amplitude and the length of a shake scale with the intensity passed in. A pausable
 * coroutine clears the flag once the shake has had time to finish, and StopShake ends it early.
 */
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Items.GameCamera
{
    public class SimpleCameraController : CoroutineBehavior
    {
        public bool IsShaking;

        public void Shake(float shakeIntensity)
		{
            this.IsShaking = true;
			// For example, an intensity of 2 gives 0.6 on x and y for 0.4 seconds.
			float intensity = 0.3f * shakeIntensity;
			float shakeTime = 0.2f * shakeIntensity;

			Hashtable args = new Hashtable
				{
					{
						"x",
						intensity
					},
					{
						"y",
						intensity
					},
					{
						"time",
						shakeTime
					}
				};
			iTween.ShakeRotation(base.transform.gameObject, args);
			// Waits for the same shakeTime, so the flag drops as the iTween shake should be
			// ending.
			StartPausableCoroutine(ShakeComplete(shakeTime));
		}

        public void StopShake()
        {
            // Stops every iTween on this GameObject, not only the shake.
            iTween.Stop(base.transform.gameObject);
            this.IsShaking = false;
        }

		private IEnumerator ShakeComplete(float delay)
		{
			yield return new WaitForSeconds(delay);
			IsShaking = false;
		}
	}
}
