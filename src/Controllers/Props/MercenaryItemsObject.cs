/*
 * Holds two scene references, an enemies container and a pickables container.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Props
{
    public class MercenaryItemsObject : MonoBehaviour
    {
        public GameObject EnemiesContainer;
        public GameObject PickablesContainer;
    }
}
