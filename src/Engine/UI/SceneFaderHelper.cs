using Zenvodor.XQuestARPG1.Items.Base;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenvodor.XQuestARPG1.Engine.UI
{
    public static class SceneFaderHelper
    {
        private const float FADE_DURATION = 0.3f;

        /// <summary>
        /// The fader of the scene change under way, kept across the load; null when none is under way
        /// </summary>
        private static SceneFader loadingFader;

        /// <summary>
        /// Fades the screen out, loads the scene and fades it in. False when the load could not start:
        /// no scene named, or another scene change still under way.
        /// </summary>
        /// <param name="sceneName">The scene to load</param>
        /// <param name="isBack">True when going back to a scene of the navigation stack</param>
        public static bool LoadLevel(string sceneName, bool isBack)
        {
            if (string.IsNullOrEmpty(sceneName) || loadingFader != null)
            {
                return false;
            }

            SceneFader fader = FaderHelper.GetSimpleFader(null);
            Object.DontDestroyOnLoad(fader.gameObject);
            fader.FadeInCompleted += () => SceneManager.LoadScene(sceneName);
            fader.FadeOutCompleted += () =>
            {
                loadingFader = null;
                Object.Destroy(fader.gameObject);
            };

            loadingFader = fader;
            fader.FadeIn(FADE_DURATION, FADE_DURATION);
            return true;
        }
    }
}
