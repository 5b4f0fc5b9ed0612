using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Horse.EndlessRunnerKit
{
    /// <summary>
    /// A coin on the track, picked up by running through it.
    /// </summary>
    public class PowerupScriptCS : MonoBehaviour
    {
        /// <summary>
        /// The coin is picked up: it disappears.
        /// </summary>
        public void PickedUpEffect()
        {
            gameObject.SetActive(false);
        }
    }
}
