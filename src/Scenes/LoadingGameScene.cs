/*
 * Shows a progress bar while XQContext.TmpGameScene loads asynchronously. Start empties the bar,
 * fades the music out over 2.5 seconds and starts a coroutine that updates the bar every frame
 * until loading is done, then hides this object.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Items.Base;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class LoadingGameScene : BaseUIScene
    {
        public Image barFill;
        public Text labelProgress;

        public override void Start()
        {
            base.Start();

            barFill.fillAmount = 0.0f;

            MusicFadeOut(2.5f);
            StartCoroutine(LoadGameScene());
        }

        /// <summary>
        /// Back is a no-op, so leaving during the load is not possible.
        /// </summary>
        public override void ButtonBackClicked()
        {
            // N/A
        }

        IEnumerator LoadGameScene()
        {            
            yield return new WaitForSeconds(0.1f);
            AsyncOperation async = SceneManager.LoadSceneAsync(XQContext.TmpGameScene);
            while (!async.isDone)
            {
                // Unity's load progress stays at 0.9 until activation, so adding 0.1 makes the bar
                // reach 100%. For example, progress 0.45 shows "55%".
                UpdateFillBar(async.progress + 0.1f);
                yield return null;
            }
            // The loading UI is hidden once the load operation reports done.
            gameObject.SetActive(false);
        }

        private void UpdateFillBar(float pct)
        {
            try
            {
                // Clamps the value, since progress plus the 0.1 offset can go past 1, for example
                // 1.0 would become 1.1.
                if (pct > 1.0f)
                {
                    pct = 1.0f;
                }
                labelProgress.text = (pct * 100.0f).ToString("0") + "%";
                barFill.fillAmount = pct;
            }
            catch
            {
            }
        }
    }
}
