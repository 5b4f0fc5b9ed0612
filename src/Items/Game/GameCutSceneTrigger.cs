/*
 * Announces its Id once, on its first frame, to whatever handlers are subscribed to OnActivated by
 * then.
 */
using Zenvodor.XQuestARPG1.Controllers.Enemies;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items.Game
{
    public class GameCutSceneTrigger : MonoBehaviour
    {
        public delegate void OnActivatedDelegate(int id);

        public event OnActivatedDelegate OnActivated;

        public int Id;

        /// <summary>
        /// Handlers added after Start are never called, because nothing raises the event again.
        /// </summary>
        private void Start()
        {
            if (OnActivated != null)
            {
                OnActivated(Id);
            }
        }
    }
}
