/*
 * Plays looping background music from Sounds/Music on two AudioSources added in Awake, and
 * crossfades between them when the track changes. Play starts the new track on the idle source and
 * hands the busy one to a fade-out. Update then advances the single fade-out slot and the single
 * fade-in slot each frame, stopping the faded source when it reaches zero. Full volume is 0.85
 * throughout. IsPaused blocks Play until Resume or Stop clears it, and the music setting gates
 * both Play and Resume.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Game.Controllers.Player
{
    public class MusicController : CoroutineBehavior
    {
        #region Private Vars
        /// <summary>
        /// The source holding the most recently started track; Resume unpauses only this one.
        /// </summary>
        private AudioSource currentSource;
        private AudioSource source1;
        private AudioSource source2;
        /// <summary>
        /// A fadeOutVolume above 0 or a fadeInVolume below 0.85 marks a fade in progress. Update
        /// acts on fadeOutSource and fadeInSource only while they are non-null.
        /// </summary>
        private float fadeInVolume;
        private float fadeOutVolume;
        private float fadeInLength;
        private float fadeOutLength;
        private AudioSource fadeInSource;
        private AudioSource fadeOutSource;      
        #endregion

        #region Public Vars
        public bool IsPaused;
        public string CurrentMusicName;
        #endregion

        #region Constructors
        public MusicController()
        { 
        }
        #endregion

        #region MonoBehaviour
        private void Awake()
        {
            this.source1 = AddAudioSource();
            this.source2 = AddAudioSource();
        }
        private void Update()
        {
            ProcessFadeOut();
            ProcessFadeIn();
        }
        #endregion

        #region Class Methods
        private AudioSource AddAudioSource()
        {
            AudioSource snd = this.gameObject.AddComponent<AudioSource>();

            snd.playOnAwake = false;
            snd.loop = true;
            snd.volume = 0.85f;
            snd.spatialBlend = 0;

            return snd;
        }
        /// <summary>
        /// Pauses both sources so that Resume can continue from the same position. Play is refused
        /// while IsPaused stays set.
        /// </summary>
        public void Pause()
        {
            try
            {
                this.IsPaused = true;
                if (this.source1 != null)
                {
                    if (this.source1.isPlaying) this.source1.Pause();
                }
                if (this.source2 != null)
                {
                    if (this.source2.isPlaying) this.source2.Pause();
                }
            }
            catch { }
        }
        public void Resume()
        {
            try
            {
                this.IsPaused = false;
                if (XQContext.Settings.IsMusicOn && this.currentSource != null)
                {
                    if (this.currentSource.clip != null)
                        this.currentSource.UnPause();
                }
            }
            catch { }
        }
        public void Stop()
        {
            try
            {
                this.IsPaused = false;
                if (this.source1 != null)
                {
                    if (this.source1.isPlaying) this.source1.Stop();
                }

                if (this.source2 != null)
                {
                    if (this.source2.isPlaying) this.source2.Stop();
                }
            }
            catch { }
        }
        public void Play()
        {
            Play(this.CurrentMusicName, false, true);
        }
        public void Play(string musicName, bool skipFadeOut, bool forcePlay)
        {
            try
            {
                if (XQContext.Settings.IsMusicOn && !this.IsPaused)
                {
                    if (!String.IsNullOrEmpty(musicName))
                    {
                        // Replays only when forced, when nothing has been played yet, or when the
                        // name differs, so repeated calls with the current track leave it running.
                        if (forcePlay || String.IsNullOrEmpty(this.CurrentMusicName) || musicName != this.CurrentMusicName)
                        {
                            bool fadein = false;
                            this.currentSource = this.source1;
                            // The name is recorded before the clip is loaded. A missing clip
                            // therefore still becomes the current name, and a later unforced Play
                            // of that name is skipped.
                            this.CurrentMusicName = musicName;

                            // Example: if source1 is playing, it fades out and the new track goes
                            // on source2 with a fade-in. If neither source is playing, source1
                            // starts at full volume with no fade.
                            if (this.source1.isPlaying)
                            {
                                FadeOut(this.source1, skipFadeOut);
                                this.currentSource = this.source2;
                                fadein = true;
                            }
                            else if(this.source2.isPlaying)
                            {
                                FadeOut(this.source2, skipFadeOut);
                                this.currentSource = this.source1;
                                fadein = true;
                            }

                            AudioClip clip = Resources.Load<AudioClip>("Sounds/Music/" + musicName);
                            if (clip != null)
                            {
                                this.currentSource.enabled = true;
                                this.currentSource.clip = clip;
                                this.currentSource.volume = 0.85f;

                                // With skipFadeOut, the outgoing track gets the short 0.2 fade
                                // while the new one starts at once at 0.85.
                                if (fadein && !skipFadeOut) FadeIn(this.currentSource);
                                else this.currentSource.Play();
                            }
                            else
                            {
                                LogHelper.LogDebug("ATTENTION! MUSIC CLIP NOT FOUND: " + musicName);
                            }
                        }
                        else
                        {
                            LogHelper.LogDebug("MUSIC - Already playing file. Skipping play music: " + musicName);
                        }
                    }
                    else LogHelper.LogDebug("ATTENTION! Called play music with empty music file");
                }
                else if (this.IsPaused) LogHelper.LogDebug("MUSIC - PAUSED --> NOT PLAYING: " + musicName);
            }
            catch (Exception excp) { LogHelper.LogDebug("MUSIC ERROR: " + excp); }
        }
        public void FadeOut()
        {
            FadeOut(1f);
        }
        /// <summary>
        /// Only one fade-out slot exists, so when both sources are playing, the call for source2
        /// replaces the one for source1.
        /// </summary>
        public void FadeOut(float length)
        {
            try
            {
                this.IsPaused = false;
                if (this.source1 != null)
                {
                    if (this.source1.isPlaying) FadeOut(this.source1, length);
                }

                if (this.source2 != null)
                {
                    if (this.source2.isPlaying) FadeOut(this.source2, length);
                }
            }
            catch { }
        }

        void FadeOut(AudioSource source, bool skipFadeOut)
        {
            FadeOut(source, skipFadeOut ? 0.2f : 1f);
        }

        /// <summary>
        /// Each call restarts the fade from 0.85 and replaces any fade-out already in progress.
        /// </summary>
        void FadeOut(AudioSource source, float length)
        {
            try
            {
                fadeOutSource = source;

                fadeOutLength = length;
                fadeOutVolume = 0.85f;
            }
            catch (Exception excp) { Debug.LogError("Error FadeOut: " + excp); }
        }

        void ProcessFadeOut()
        {
            if (fadeOutVolume > 0)
            {
                if (fadeOutSource != null)
                {
                    // Each frame's step is deltaTime divided by length plus one. A length of 1
                    // drops 0.5 per second and takes 1.7 seconds to go from 0.85 to 0, while the
                    // 0.2 length takes about 1.02 seconds.
                    fadeOutVolume -= Time.deltaTime / (fadeOutLength + 1);
                    if (fadeOutVolume < 0f) fadeOutVolume = 0;

                    fadeOutSource.volume = fadeOutVolume;

                    // The clamp above makes this exact-zero test reachable. Completion stops the
                    // source and frees the slot, after which fadeOutVolume stays at 0 and nothing
                    // runs until the next FadeOut.
                    if (fadeOutVolume == 0)
                        FadeOutComplete();
                }
            }
        }

        /// <summary>
        /// If fadeOutSource is null, the stop call throws inside the try and is ignored; the slot
        /// is cleared either way.
        /// </summary>
        public void FadeOutComplete()
        {
            try
            {
                if (this.fadeOutSource.isPlaying) this.fadeOutSource.Stop();
            }
            catch { }

            this.fadeOutSource = null;
        }
 
        /// <summary>
        /// Coroutine that waits delay seconds before starting a fade-in, and logs any error instead
        /// of throwing it.
        /// </summary>
        IEnumerator FadeInDelayed(AudioSource source, float delay)
        {
            yield return new WaitForSeconds(delay);

            try
            {
                FadeIn(source);
            }
            catch (Exception excp) { LogHelper.LogDebug("MUSIC ERROR: " + excp); }

        }

        void FadeIn(AudioSource source)
        {
            FadeIn(source, 0.8f);
        }

        /// <summary>
        /// Starts the source from silence. The 0.8 default length makes the fade take 0.85 times
        /// 1.8, about 1.53 seconds.
        /// </summary>
        void FadeIn(AudioSource source, float length)
        {
            try
            {
                fadeInSource = source;

                fadeInLength = length;
                fadeInVolume = 0;
                fadeInSource.volume = 0;
                fadeInSource.Play();
            }
            catch (Exception excp) { Debug.LogError("Error FadeIn: " + excp); }
        }

        void ProcessFadeIn()
        {
            if (fadeInVolume < 0.85f)
            {
                if (fadeInSource != null)
                {
                    fadeInVolume += Time.deltaTime / (fadeInLength + 1);
                    // Clamping to exactly 0.85 lets the equality test below end the fade.
                    if (fadeInVolume > 0.85f) fadeInVolume = 0.85f; 

                    fadeInSource.volume = fadeInVolume;

                    if (fadeInVolume == 0.85f)
                        FadeInComplete();
                }
            }
        }

        public void FadeInComplete()
        {
            fadeInSource = null;
        }


        /// <summary>
        /// Coroutine that starts source after delay seconds, at whatever volume the source
        /// currently holds.
        /// </summary>
        IEnumerator PlayDelayed(AudioSource source, float delay)
        {
            yield return new WaitForSeconds(delay);

            try
            {
                source.Play();
            }
            catch (Exception excp) { LogHelper.LogDebug("MUSIC ERROR: " + excp); }
        }

        /// <summary>
        /// Applies to both sources at once, including a track already playing. Play does not reset
        /// loop, so later tracks also play only once.
        /// </summary>
        public void SetNoLoop()
        {
            if (this.source1 != null) this.source1.loop = false;
            if (this.source2 != null) this.source2.loop = false;
        }
        #endregion
    }
}
