/*
 * When created, makes two random rolls. One may place a randomly chosen breakable prefab at this
 * spot under the same parent. This placeholder is destroyed unless both rolls come back false.
 */
using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Items.Dungen
{
    public class DGBreakable : MonoBehaviour
    {
        private void Awake()
        {
            //initialize object
            InitObject();
        }

        /// <summary>
        /// Init method
        /// </summary>
        private void InitObject()
        {
            try
            {
                // Both rolls are made up front, so the same pair of values decides both the spawn
                // and the removal.
                bool spawnMonster = XQGameContext.RndPct(50);
                bool breakSelf = XQGameContext.RndPct(75);

                string[] objects = new string[] { "BreakableBarrel01", "BreakableBarrel04", "BreakableCrate01", "BreakableCrate02", "BreakableUrn01", "BreakableUrn02" };
                if (spawnMonster)
                {
                    string objName = objects[XQGameContext.Rnd.Next(objects.Length)];
                    GameObject gom = Resources.Load<GameObject>("GameObjects/Breakables/" + objName);
                    if (gom != null)
                    {
                        // The new object is a sibling of this placeholder and takes its world
                        // position, so it replaces the placeholder in the level.
                        GameObject gg = (GameObject)Instantiate(gom, this.gameObject.transform.parent);
                        gg.transform.position = this.gameObject.transform.position;
                    }
                }

                //destroy breakables
                if (breakSelf || spawnMonster)
                {
                    // A spawn always removes the placeholder, even when the prefab failed to load
                    // and nothing was created.
                    Destroy(this.gameObject);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failure leaves the placeholder in place.
                LogHelper.LogDebug("Error: " + ex);
            }
        }
    }
}
