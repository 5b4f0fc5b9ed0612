/*
 * Shows one ally NPC model in a menu scene. Start moves the container to the tablet or phone
 * anchor once. Each SetAlly call removes the model made by the previous call and builds a new one
 * under the container, reset to its origin, shrunk and moved to the menu layer.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Domain.Chars;
using UnityEngine;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;

namespace Zenvodor.XQuestARPG1.Panels
{
    public class AllyDisplayEnv : MonoBehaviour
    {
        public Transform allyContainer;
        [HideInInspector]
        public GameObject AllyVisual;

        public Transform phoneHolder;
        public Transform tabletHolder;

        public GameObject bgImage;
        /// <summary>
        /// This multiplies the prefab's own local scale, so a prefab at scale 1 is shown at 0.9 and
        /// one at 2 is shown at 1.8.
        /// </summary>
        private const float SCALE_FACTOR = 0.9f;

        public void Start()
        {
            if (XQContext.IsScreen43)
            {
                allyContainer.transform.position = tabletHolder.transform.position;
            }
            else
            {
                allyContainer.transform.position = phoneHolder.transform.position;
            }

            if (XQContext.IsScreenHighRatio && bgImage != null)
            {
                bgImage.transform.localScale = new Vector3(2.1f, 1, 1);
            }
        }

        public void SetAlly(Ally ally)
        {
            allyContainer.gameObject.SetActive(ally != null);
            if (AllyVisual != null)
            {
                // The old model is removed on every call, including a null ally, which leaves the
                // container hidden and empty.
                Destroy(AllyVisual);
            }

            if (ally != null)
            {
                GameObject prefabItem = LevelPrefabs.GetAllyNpcPrefab(ally);
                if (prefabItem != null)
                {
                    AllyVisual = Instantiate(prefabItem, allyContainer);
                    AllyVisual.transform.localPosition = Vector3.zero;
                    AllyVisual.transform.localRotation = Quaternion.identity;
                    AllyVisual.transform.localScale *= SCALE_FACTOR;

                    // Lights inside the prefab are turned off, so the preview adds no lighting of
                    // its own to the menu scene.
                    Light[] allChildLightComponents = AllyVisual.GetComponentsInChildren<Light>();
                    foreach (Light lightChild in allChildLightComponents)
                    {
                        lightChild.enabled = false;
                    }

                    // This runs after Instantiate so that the new model's whole hierarchy gets the
                    // layer too.
                    this.gameObject.SetLayerRecursively(XQContext.Layers.EnvMenu);
                }
                else
                {
                    // With no prefab the container stays active but holds no model, and only an
                    // error naming the ally type is logged.
                    Debug.LogError("CANNOT CREATE ALLY NPC PREFAB FOR: " + ally.AllyType);
                }
            }
        }

    }
}
