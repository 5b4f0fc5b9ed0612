/*
 * Gives each merc knight a texture and size based on the active quest's ID. SetupVisual first sets
 * up the merc animations. It then maps the quest ID to a texture suffix and a scale factor, and
 * passes the suffix to ApplyTexture, which swaps the main texture on each matching renderer under
 * Visual. An unmatched quest ID keeps suffix "1" and scale 1 and logs a debug line. With no active
 * quest, neither texture nor scale changes.
 */
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Utilities;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    /// <summary>
    /// Merc Knights just have a slightly modified texture and level.
    /// </summary>
    public class MercKnightController : EnemyController
    {
        protected override void SetupVisual()
        {
            AnimationHelper.SetupAnimationClips(this); // Use the merc animations.

            // Defines the right texture and size based on active quest ID.
            if (XQContext.ActiveQuest != null)
            {
                // These defaults stand when the quest ID matches none of the branches below.
                string textureSuffix = "1";
                var scale = 1f;

                if (XQContext.ActiveQuest.QuestId == "Q1_10M") // Leo Marzu's Retribution
                {
                    textureSuffix = "1";
                    scale = 1f;
                }
                else if (XQContext.ActiveQuest.QuestId == "Q1_11M") // Into Darkness
                {
                    textureSuffix = "2";
                    scale = 1.05f;
                }
                else if (XQContext.ActiveQuest.QuestId == "Q1_13M") // Fragments
                {
                    textureSuffix = "3";
                    scale = 1.1f;
                }
                else if (XQContext.ActiveQuest.QuestId == "Q1_14M") // A Lance of the Past
                {
                    textureSuffix = "4";
                    scale = 1.15f;
                }
                else
                {
                    LogHelper.LogDebug("ATTENTION! MERC KNIGHT CREATED WITH THE WRONG QUEST!");
                }

                ApplyTexture("knight", textureSuffix);
                // Multiplies the prefab's existing local scale rather than setting it, so a prefab
                // at scale 2 under suffix "3" ends at 2.2.
                Visual.transform.localScale *= scale;
            }
            else
            {
                LogHelper.LogDebug("ATTENTION! MERC KNIGHT CREATED WITHOUT ACTIVE QUEST!");
            }
        }
        private void ApplyTexture(string textureName, string textureSuffix)
        {
            Renderer[] renderers = Visual.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (renderer.material != null && renderer.material.mainTexture != null && renderer.material.mainTexture.name != null && renderer.material.mainTexture.name.Contains(textureName))
                {
                    string newTextureName = renderer.material.mainTexture.name;
                    // Keeps the name up to and including the last hyphen and appends the suffix,
                    // so "knight-X-1" with suffix "3" becomes "knight-X-3". With no hyphen,
                    // LastIndexOf returns -1 and the name becomes just the suffix.
                    newTextureName = newTextureName.Substring(0, newTextureName.LastIndexOf("-") + 1) + textureSuffix;
                    Texture newTexture = Resources.Load<Texture>("Enemies/merc_knight/" + newTextureName);
                    // A missing resource leaves the renderer's current texture in place.
                    if (newTexture != null)
                    {
                        renderer.material.mainTexture = newTexture; // Change the material.
                    }
                }
            }
        }
    } // MercKnightController
} // Zenvodor.XQuestARPG1.Controllers.Enemies
