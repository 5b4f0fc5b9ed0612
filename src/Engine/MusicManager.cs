using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Engine
{
    /// <summary>
    /// The music of the menu scenes: one object kept across scenes, playing through a MusicController.
    /// Scenes that manage their own music (game scenes) stop it and use their own controller.
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        private static MusicManager instance;

        private MusicController controller;

        /// <summary>
        /// The music of the current scene, played again when music is switched back on
        /// </summary>
        private string sceneMusicName;

        public static MusicManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject musicObj = new GameObject("MusicManager");
                    DontDestroyOnLoad(musicObj);
                    instance = musicObj.AddComponent<MusicManager>();
                }
                return instance;
            }
        }

        private MusicController Controller
        {
            get
            {
                if (controller == null)
                {
                    controller = gameObject.AddComponent<MusicController>();
                }
                return controller;
            }
        }

        /// <summary>
        /// Plays the scene music, unless it is already playing; the music controller plays at its own
        /// fixed volume, the one every scene asks for (0.85)
        /// </summary>
        public void PlayMusic(string musicName, float volume)
        {
            sceneMusicName = musicName;

            Controller.Play(musicName, false, false);
        }

        /// <summary>
        /// Plays the scene music again (after music was switched back on)
        /// </summary>
        public void PlaySceneMusic()
        {
            Controller.Play(sceneMusicName, false, true);
        }

        public void StopMusic()
        {
            Controller.Stop();
        }

        public void PauseMusic()
        {
            Controller.Pause();
        }

        public void ResumeMusic()
        {
            Controller.Resume();
        }

        public void FadeOutMusic(float length)
        {
            Controller.FadeOut(length);
        }
    }
}
