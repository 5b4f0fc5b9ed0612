/*
 * Plays a fighting character's combat sounds through two non-spatial AudioSources it creates on
 * the controller's GameObject: one for attacks and one shared by the hurt, death, win and block
 * sounds. InitCharEffects loads every clip from Sounds/Sfx and must run before the Play methods
 * have anything to play. Each Play method does nothing while sound is off in settings or IsPaused
 * is set, and it logs exceptions instead of throwing them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class FightingCharSounds
    {

        #region Private Vars
        /// <summary>
        /// hurtDeath is shared. Death and win cut off whatever it is playing, while hurt and block
        /// are dropped if it is busy.
        /// </summary>
        private AudioSource hurtDeath;
        private AudioSource attack;

        private List<AudioClip> attackClips;
        private List<AudioClip> hurtClips;

        private AudioClip deathClip;
        private AudioClip winClip;
        private AudioClip blockClip;
        #endregion

        #region Public Vars
        public bool IsPaused; 
        #endregion

        #region Constructors
        /// <summary>
        /// Removes every AudioSource already on the GameObject so that only the two created here
        /// remain in use. Unity defers Destroy until the end of the frame.
        /// </summary>
        public FightingCharSounds(FightingBaseController controller)
        {
            AudioSource[] tmpSnd = controller.gameObject.GetComponents<AudioSource>();
            foreach (AudioSource snd in tmpSnd)
            {
                UnityEngine.Object.Destroy(snd);
            }

            attack = AddAudioSource(controller);
            hurtDeath = AddAudioSource(controller);
        }
        #endregion
        #region Class Methods
        private AudioSource AddAudioSource(FightingBaseController controller)
        {
            AudioSource snd = controller.gameObject.AddComponent<AudioSource>();

            snd.playOnAwake = false;
            snd.loop = false;
            snd.spatialBlend = 0;

            return snd;
        }
        /// <summary>
        /// Pausing stops both channels rather than pausing them, so nothing resumes when IsPaused
        /// is cleared.
        /// </summary>
        public void SetPaused(bool paused)
        {
            this.IsPaused = paused;
            if (this.IsPaused) Stop();
        }
        public void Stop()
        {
            try
            {
                if (hurtDeath != null) if (hurtDeath.isPlaying) hurtDeath.Stop();
                if (attack != null) if (attack.isPlaying) attack.Stop();
            }
            catch { }
        }
        /// <summary>
        /// Clips are stored in the order given, so the idx passed to PlayHurtSfx and PlayAttackSfx
        /// indexes these arrays. A name with no resource still takes its slot as a null entry,
        /// which keeps later indices aligned.
        /// </summary>
        public void InitCharEffects(FightingBaseController controller, string[] hurtSfx, string deathSfx, string[] attackSfx, string impactSfx, string winSfx, string blockSfx)
        {
            this.hurtClips = new List<AudioClip>();
            foreach (string sfx in hurtSfx)
            {
                AudioClip hurtClip = Resources.Load<AudioClip>("Sounds/Sfx/" + sfx);
                this.hurtClips.Add(hurtClip);
            }

            this.deathClip = Resources.Load<AudioClip>("Sounds/Sfx/" + deathSfx);

            this.attackClips = new List<AudioClip>();
            foreach (string sfx in attackSfx)
            {
                AudioClip atkClip = Resources.Load<AudioClip>("Sounds/Sfx/" + sfx);
                this.attackClips.Add(atkClip);
            }

            this.winClip = Resources.Load<AudioClip>("Sounds/Sfx/" + winSfx);

            this.blockClip = Resources.Load<AudioClip>("Sounds/Sfx/" + blockSfx);
        }

        public void PlayHurtSfx(int idx)
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    // An idx at or past the count is ignored. A negative idx throws, and the
                    // handler below catches and logs it.
                    if (this.hurtClips != null && this.hurtClips.Count > idx)
                    {
                        if (!this.hurtDeath.isPlaying)
                        {
                            this.hurtDeath.clip = this.hurtClips[idx];
                            this.hurtDeath.Play();
                        }
                    }
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        public void PlayDeathSfx()
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    if (this.hurtDeath.isPlaying) this.hurtDeath.Stop();

                    this.hurtDeath.clip = this.deathClip;
                    this.hurtDeath.Play();
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        public void PlayWinSfx()
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    if (this.hurtDeath.isPlaying) this.hurtDeath.Stop();

                    this.hurtDeath.clip = this.winClip;
                    this.hurtDeath.Play();
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        public void PlayBlockSfx()
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    if (!this.hurtDeath.isPlaying)
                    {
                        this.hurtDeath.clip = this.blockClip;
                        this.hurtDeath.Play();
                    }
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        public void PlayAttackSfx(int idx)
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    if (this.attackClips != null && this.attackClips.Count > idx)
                    {
                        // A new attack always restarts the attack channel, cutting off the
                        // previous attack sound.
                        if (this.attack.isPlaying) this.attack.Stop();

                        AudioClip ac = this.attackClips[idx];
                        this.attack.clip = ac;
                        this.attack.Play();
                    }
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }

        #endregion Class Methods

    }
}
