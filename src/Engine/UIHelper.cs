using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Game.Controllers.Player;
using Zenvodor.XQuestARPG1.Items;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Engine
{
    public static class UIHelper
    {
        #region Scene UI

        /// <summary>
        /// Prepares the UI of a scene that has just started
        /// </summary>
        public static void InitSceneUI()
        {
            InitSceneSfx();
        }

        /// <summary>
        /// Reloads the texts of the active scene after the language has changed
        /// </summary>
        public static void LoadCurrentSceneLanguageResources()
        {
            foreach (ResText resText in UnityEngine.Object.FindObjectsOfType<ResText>())
            {
                resText.LoadLanguageResource();
            }
        }

        #endregion

        #region Sfx

        /// <summary>
        /// Applies the sound setting to the sfx sources of the whole scene
        /// </summary>
        public static void InitSceneSfx()
        {
            foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            {
                InitSfxSource(source);
            }
        }

        public static void InitSceneSfx(GameObject[] objs)
        {
            foreach (GameObject obj in objs)
            {
                InitComponentSfx(obj);
            }
        }

        /// <summary>
        /// Applies the sound setting to the sfx sources of the object and its children
        /// </summary>
        public static void InitComponentSfx(GameObject obj)
        {
            if (obj != null)
            {
                foreach (AudioSource source in obj.GetComponentsInChildren<AudioSource>(true))
                {
                    InitSfxSource(source);
                }
            }
        }

        /// <summary>
        /// An sfx source plays only when sound is on; music sources are left to the music setting
        /// </summary>
        private static void InitSfxSource(AudioSource source)
        {
            if (source.GetComponent<MusicController>() == null)
            {
                source.enabled = XQContext.Settings.IsSoundOn;
            }
        }

        #endregion

        #region Controls

        public static void SetActive(GameObject obj, bool active)
        {
            if (obj != null)
            {
                obj.SetActive(active);
            }
        }

        public static void SetActive(Component obj, bool active)
        {
            if (obj != null)
            {
                obj.gameObject.SetActive(active);
            }
        }

        public static void SetText(Text txt, string text)
        {
            if (txt != null)
            {
                txt.text = text;
            }
        }

        public static void SetButtonText(Button button, string text)
        {
            Text buttonText = button.GetComponentInChildren<Text>(true);
            if (buttonText != null)
            {
                buttonText.text = text;
            }
        }

        /// <summary>
        /// A disabled touch button stops taking touches
        /// </summary>
        public static void SetDisabled(ControlFreak2.TouchButton button, bool disabled)
        {
            button.enabled = !disabled;
        }

        public static void DestroyChildren(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
            }
        }

        #endregion

        #region Objects

        public static void SetLayerRecursively(GameObject obj, int layer)
        {
            obj.SetLayerRecursively(layer);
        }

        public static void EnableProbesRecursively(GameObject obj)
        {
            GameUtils.SetBlendProbes(obj);
        }

        #endregion

        #region Strings

        public static string FormatString(string value, params object[] parameters)
        {
            return XQHelper.FormatString(value, parameters);
        }

        /// <summary>
        /// Play time as hours:minutes:seconds (hours keep counting past a day)
        /// </summary>
        public static string GetPlayTimeString(long ticks)
        {
            TimeSpan time = new TimeSpan(ticks);
            return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }

        #endregion
    }
}
