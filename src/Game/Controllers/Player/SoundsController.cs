/*
 * Plays one-off sound effects on two non-spatial AudioSources added to the given parent, so at
 * most two effects overlap. Each PlaySfx call loads its clip from Sounds/Sfx by name.
 * SetPaused(true) stops both sources and blocks playback until it is cleared.
 */
using UnityEngine;
using System;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class SoundsController
    {
        #region Private vars
        private AudioSource generalSfx1;
        private AudioSource generalSfx2;
        #endregion

        #region Public Vars
        public bool IsPaused;
        #endregion

        #region Constructors
        public SoundsController(GameObject parent)
        { 
            this.generalSfx1 = AddAudioSource(parent);
            this.generalSfx2 = AddAudioSource(parent);
        }
        #endregion

        #region Class Methods
        private AudioSource AddAudioSource(GameObject parent)
        {
            AudioSource snd = parent.AddComponent<AudioSource>();

            snd.playOnAwake = false;
            snd.loop = false;
            snd.spatialBlend = 0;

            return snd;
        }
        public void SetPaused(bool paused)
        {
            this.IsPaused = paused;
            if (this.IsPaused) Stop();
        }
        public void Stop()
        {
            try
            {
                if (generalSfx1 != null) if (generalSfx1.isPlaying) generalSfx1.Stop();
                if (generalSfx2 != null) if (generalSfx2.isPlaying) generalSfx2.Stop();
            }
            catch { }
        }

        public void PlaySfx(string sfxName)
        {
            try
            {
                // An empty name, a missing clip, sound turned off or a paused state each return
                // without touching the sources.
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    if (!String.IsNullOrEmpty(sfxName))
                    {
                        AudioClip clip = Resources.Load<AudioClip>("Sounds/Sfx/" + sfxName);
                        if (clip != null)
                        {
                            // Picks generalSfx1 if it is idle, otherwise generalSfx2. When both
                            // are busy, generalSfx1 is cut off and reused, while generalSfx2 keeps
                            // playing.
                            AudioSource snd = this.generalSfx1;
                            if (snd.isPlaying) snd = this.generalSfx2;
                            if (snd.isPlaying)
                            {
                                snd = this.generalSfx1;
                                snd.Stop();
                            }

                            snd.clip = clip;
                            snd.Play();
                        }
                    }
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        #endregion

    }
}
