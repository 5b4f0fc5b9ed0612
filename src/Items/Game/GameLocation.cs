/*
 * Marks a level location with two optional trigger regions, Exit and Exiting, that react only to
 * the hero. Each reports its action together with the location id through OnActivated. Awake wires
 * both regions and hides the hero and ally placeholders.
 */
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items.Game
{
    public class GameLocation : MonoBehaviour
    {
        public CharPlaceholder HeroPlaceholder;
        public CharPlaceholder AllyPlaceholder;
        public GameObject Exit;
        public GameObject Exiting;
        public bool IsExitOnly = false;

        public delegate void OnActivatedDelegate(string locationId, GameLocationActions action);
        public enum GameLocationActions { Exit, Exiting }
        public event OnActivatedDelegate OnActivated;

        /// <summary>
        /// The id is the game object's name, so renaming the object changes what handlers receive.
        /// </summary>
        public string LocationId { get { return gameObject.name; } }

        void Awake()
        {
            if (Exit != null)
            {
                // Each region gets its own RegionTriggerController filtered to the hero layer
                // mask; a region that is not assigned is simply not wired.
                Exit.AddComponent<RegionTriggerController>().SetMask(XQContext.Layers.HeroMask)
                    .TriggerEnterered += Exit_TriggerEnterered;
            }

            if (Exiting != null)
            {
                Exiting.AddComponent<RegionTriggerController>().SetMask(XQContext.Layers.HeroMask)
                    .TriggerEnterered += Exiting_TriggerEnterered;
            }

            // hide placeholders
            if (HeroPlaceholder != null)
            {
                HeroPlaceholder.gameObject.SetActive(false);
            }

            if (AllyPlaceholder != null)
            {
                AllyPlaceholder.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Both handlers fire on every entry into their region, and nothing here limits repeats;
        /// unlike GameFocusOnObject, the object is not destroyed.
        /// </summary>
        private bool Exiting_TriggerEnterered(GameObject me, Collider other)
        {
            if (OnActivated != null)
            {
                OnActivated(LocationId, GameLocationActions.Exiting);
            }

            return false;
        }

        private bool Exit_TriggerEnterered(GameObject me, Collider other)
        {
            if (OnActivated != null)
            {
                OnActivated(LocationId, GameLocationActions.Exit);
            }

            return false;
        }
    }
}
