/*
 * Drives a horse player's sounds through five non-spatial AudioSources, each preloaded with one
 * clip from Sounds/Sfx/Horse. Update starts, stops and re-pitches the looping steps source from
 * the movement flags, while the Play methods fire the other four as one-shot sounds. Playback
 * happens only while sound is on in settings and IsPaused is false, and errors are logged rather
 * than thrown.
 */
using UnityEngine;
using System;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;
using Zenvodor.XQuestARPG1.Engine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class HorseCharSounds
    {

        #region Private Vars
        private bool stepsIsSprinting;
        private AudioSource steps;
        private AudioSource death;
        private AudioSource success;
        private AudioSource coin;
        private AudioSource complete;
        #endregion

        #region Public Vars
        public bool IsPaused;
        #endregion

        #region Constructors
        /// <summary>
        /// Every existing AudioSource on the GameObject is destroyed before the new ones are added.
        /// If setup fails part way, the fields not yet set stay null, and Stop tolerates that.
        /// </summary>
        public HorseCharSounds(HorsePlayerController controller)
        {
            try
            {
                AudioSource[] tmpSnd = controller.gameObject.GetComponents<AudioSource>();
                foreach(AudioSource snd in tmpSnd)
                {
                    UnityEngine.Object.Destroy(snd);
                }

                InitSoundsEffects(controller);
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        #endregion

        #region Class Methods
        private AudioSource AddAudioSource(HorsePlayerController controller, float volume)
        {
            AudioSource snd = controller.gameObject.AddComponent<AudioSource>();

            snd.playOnAwake = false;
            snd.loop = false;
            snd.spatialBlend = 0;
            snd.volume = volume;

            return snd;
        }
        /// <summary>
        /// Stopping rather than pausing means the step loop starts over from the beginning on the
        /// next Update after unpausing.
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
                if (steps != null) if (steps.isPlaying) steps.Stop();
                if (death != null) if (death.isPlaying) death.Stop();
                if (success != null) if (success.isPlaying) success.Stop();
                if (coin != null) if (coin.isPlaying) coin.Stop();
                if (complete != null) if (complete.isPlaying) complete.Stop();
            }
            catch { }
        }

        /// <summary>
        /// Each source owns a fixed clip, so the Play methods only restart a source and never swap
        /// its clip.
        /// </summary>
        private void InitSoundsEffects(HorsePlayerController controller)
        {
            steps = AddAudioSource(controller, 0.7f);
            steps.loop = true;
            steps.clip = Resources.Load<AudioClip>("Sounds/Sfx/Horse/horse_steps");

            death = AddAudioSource(controller, 1.0f);
            death.clip = Resources.Load<AudioClip>("Sounds/Sfx/Horse/horse_dead");

            success = AddAudioSource(controller, 1.0f);
            success.clip = Resources.Load<AudioClip>("Sounds/Sfx/Horse/horse_success");

            coin = AddAudioSource(controller, 0.8f);
            coin.clip = Resources.Load<AudioClip>("Sounds/Sfx/Horse/horse_coin");

            complete = AddAudioSource(controller, 0.8f);
            complete.clip = Resources.Load<AudioClip>("Sounds/Sfx/Horse/horse_complete");
        }
        /// <summary>
        /// Starts the step loop when isMoving is true and it is not already playing. It stops the
        /// loop when the horse stops, when sound is off or when the controller is paused.
        /// </summary>
        public void Update(bool isMoving, bool isSprinting)
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused && this.steps != null)
                {
                    if (isMoving)
                    {
                        // Pitch changes only on a sprint transition: sprinting raises it to 1.08,
                        // about 8 percent faster, and leaving a sprint restores 1.0.
                        // stepsIsSprinting starts false, which matches the default pitch.
                        if (isSprinting != this.stepsIsSprinting)
                        {
                            this.stepsIsSprinting = isSprinting;
                            this.steps.pitch = isSprinting ? 1.08f : 1.0f;
                        }

                        if (!this.steps.isPlaying) 
                            this.steps.Play();
                    }
                    else
                    {
                        if (this.steps.isPlaying)
                            this.steps.Stop();
                    }
                }
                else
                {
                    if (this.steps.isPlaying)
                        this.steps.Stop();
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }

        public void PlayDeathSfx()
        {
            Play(death);
        }
        public void PlaySuccessSfx()
        {
            Play(success);
        }
        public void PlayCoinSfx()
        {
            // Coin forces a restart, so rapid pickups each cut off the previous coin sound and
            // start it over. The other one-shots are skipped while they are already playing.
            Play(coin, true);
        }
        public void PlayCompleteSfx()
        {
            Play(this.complete);
        }
        private void Play(AudioSource s, bool force = false)
        {
            try
            {
                if (XQContext.Settings.IsSoundOn && !IsPaused)
                {
                    if (!s.isPlaying || force)
                        s.Play();
                }
            }
            catch (Exception excp) { LogHelper.LogDebug("SFX ERROR: " + excp); }
        }
        #endregion Class Methods

    }
}
