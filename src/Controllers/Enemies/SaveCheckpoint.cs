/*
 * Runs a save checkpoint in the scene. Awake builds the label style, caches child lights and
 * particle systems (inactive ones included) and adds a minimap icon. ActivateCheckpoint marks the
 * checkpoint active and turns its effects on. While active, OnGUI draws the checkpoint text above
 * it, and a hero entering its trigger raises CheckpointActivated. Both deactivate methods clear
 * the flag at once and remove the map icon. DeactivateCheckpoint also fades the light intensity
 * and stops particle looping, then a coroutine disables the cached lights and particles after a
 * delay.
 */
using DMM;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Game;
using Zenvodor.XQuestARPG1.Game.Controllers;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Controllers.Enemies
{
    public class SaveCheckpoint : MonoBehaviour
    {
        /// <summary>
        /// Handlers receive the checkpoint that the hero entered, so one listener can serve several
        /// checkpoints.
        /// </summary>
        public delegate void CheckpointActivatedDelegate(SaveCheckpoint checkpoint);

        [HideInInspector]
        public int CheckpointId;

        /// <summary>
        /// Whether this checkpoint is an actually activated one
        /// </summary>
        [HideInInspector]
        public bool IsCheckpointActive;

        public Font textFont;

        public GameObject activateEffect;

        public CharPlaceholder HeroPlaceholder;

        public CharPlaceholder AllyPlaceholder;

        private string checkpointText;

        private GUIStyle style;

        private float x;

        private float y;

        /// <summary>
        /// Filled once in Awake, so children added later are not faded, enabled or disabled by this
        /// component.
        /// </summary>
        private Light[] lights;

        private ParticleSystem[] particles;

        /// <summary>
        /// Raised only from OnTriggerEnter, and only while the checkpoint is active and the
        /// entering collider has a HeroController.
        /// </summary>
        public event CheckpointActivatedDelegate CheckpointActivated;

        private void Awake()
        {
            checkpointText = XRes.GetString("gameSaveCheckpoint");
            style = new GUIStyle();
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.UpperCenter;
            style.wordWrap = true;

            // Scales the font linearly with screen width so that a 1280-pixel-wide screen gets
            // size 20; for example, 1920 gives 1920 * 20 / 1280 = 30.
            float fontSizeRatio = 20; // real size/text width
            float defaultWdith = 1280f;
            style.fontSize = (int)(((float)Screen.width * fontSizeRatio) / defaultWdith);

            if (textFont != null)
            {
                style.font = textFont;
            }

            // The true argument includes inactive children, so ActivateCheckpoint can switch on
            // effects that start hidden.
            lights = this.GetComponentsInChildren<Light>(true);
            particles = this.GetComponentsInChildren<ParticleSystem>(true);

            // map
            try
            {
                LevelHelper.CreateMinimapIcon(this.gameObject, "save_point", false, false, null, null, null);
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        private void OnGUI()
        {
            try
            {
                if (this.IsCheckpointActive && Camera.main != null)
                {
                    Vector3 position = transform.position;
                    // Anchors the text 3 units above the checkpoint's pivot.
                    position.y += 3f;
                    Vector3 vector = Camera.main.WorldToScreenPoint(position);
                    // Subtracting 150 centres the 300-pixel-wide label on the projected point.
                    x = vector.x - 150;
                    // WorldToScreenPoint measures y from the bottom of the screen and GUI
                    // rectangles measure it from the top, so y is flipped.
                    y = Screen.height - vector.y;
                    GUI.Label(new Rect(x, y, 300, 60), checkpointText, style);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Checkpoint error: " + ex);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            try
            {
                if (this.IsCheckpointActive && other != null && other.gameObject != null) 
                {
                    HeroController heroController = other.GetComponent<HeroController>();
                    if (heroController != null)
                    {
                        if(CheckpointActivated!=null)
                        {
                            CheckpointActivated(this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Checkpoint trigger error: " + ex);
            }
        }

        public void ActivateCheckpoint()
        {
            try
            {
                // The flag is set before the effects are enabled, so the label and trigger work
                // even if a later step throws.
                IsCheckpointActive = true;

                if (lights != null)
                {
                    foreach (Light light in lights)
                    {
                        light.gameObject.SetActive(true);
                    }
                }

                if (particles != null)
                {
                    foreach (ParticleSystem particle in particles)
                    {
                        particle.gameObject.SetActive(true);
                    }
                }


                if (activateEffect != null)
                {
                    // hide effect while active
                    activateEffect.gameObject.SetActive(false);                    
                }
            }
            catch (Exception ex)
            { 
                LogHelper.LogDebug("Checkpoint error: " + ex);
            }
        }

        /// <summary>
        /// Play lights and particles fade out effect
        /// </summary>
        public void DeactivateCheckpoint()
        {
            this.IsCheckpointActive = false;

            try
            {
                float oldvalue = 10f * 1f;
                var hashtable = iTween.Hash("from", oldvalue, "to", 0f, "time", 0.5f, "onupdate", nameof(ChangeLightIntensity));
                // iTween calls ChangeLightIntensity by name on this GameObject on each update,
                // moving every cached light from 10 to 0 over half a second; nameof keeps that
                // string in step with the method.
                iTween.ValueTo(base.gameObject, hashtable);

                if (particles != null)
                {
                    foreach (ParticleSystem particle in particles)
                    {
                        var main = particle.main;
                        // Turning looping off lets each system finish its current cycle instead of
                        // being cut off at once.
                        main.loop = false;
                    }
                }

                if (activateEffect != null)
                {
                    // show effect on deactivate
                    activateEffect.gameObject.SetActive(true);
                }

                // remove map icon
                DMMapIcon component = GetComponent<DMMapIcon>();
                if (component != null)
                {
                    UnityEngine.Object.Destroy(component);
                }

                // Deactivate after effect finished.
                StartCoroutine(DeactivateObjects(3f));
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error deactivating checkpoint: " + ex);
            }
        }

        /// <summary>
        /// Turn off without the fade out effect
        /// </summary>
        public void DeactivateCheckpointImmediate()
        {
            // The flag is cleared outside the try, so the checkpoint stops reacting even if the
            // cleanup below fails.
            this.IsCheckpointActive = false;

            try
            {
                // remove map icon
                DMMapIcon component = GetComponent<DMMapIcon>();
                if (component != null)
                {
                    UnityEngine.Object.Destroy(component);
                }

                // Uses the same disable path as the fading version with an almost-zero delay, and
                // skips the intensity tween and the particle loop change.
                StartCoroutine(DeactivateObjects(0.01f));
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error deactivating checkpoint: " + ex);
            }
        }

        /// <summary>
        /// Waits first, then sets every cached light and particle GameObject inactive. It does not
        /// restore light intensity.
        /// </summary>
        private IEnumerator DeactivateObjects(float delay)
        {
            yield return new WaitForSeconds(delay);

            try
            {
                if (lights != null)
                {
                    foreach (Light light in lights)
                    {
                        light.gameObject.SetActive(false);
                    }
                }

                if (particles != null)
                {
                    foreach (ParticleSystem particle in particles)
                    {
                        particle.gameObject.SetActive(false);
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogDebug("Error deactivating objetcs: " + ex);
            }
        }

        /// <summary>
        /// Called by iTween with the current tweened value and applies it to every cached light.
        /// </summary>
        private void ChangeLightIntensity(float newValue)
        {
            if (lights != null)
            {
                foreach (Light light in lights)
                {
                    light.intensity = newValue;
                }
            }
        }
    }
}
