/*
 * Shows the credits screen with menu music and opens external pages from its buttons. Start fills
 * the credits label from a localized resource; if that throws, the error is logged and the label
 * keeps its previous text. Each button handler opens one fixed address and logs any exception
 * instead of letting it escape the UI event.
 */
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Items.Base;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Scenes
{
    public class AboutScene : BaseUIScene
    {
        public Text txtInfo;

        protected override string SceneMusic
        {
            get { return "main-menu-1"; }
        }

        public override void Start()
        {
            base.Start();
            try
            {
                // The credits text comes from the localized resource key and is not built here.
                txtInfo.text = XRes.GetString("infoCreditsText"); 
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error:" + ex);
            }
        }

        public void ButtonFacebookClick()
        {
            try
            {
                // Any exception from opening the address is caught below and only logged, so a
                // failed open leaves the screen usable.
                Application.OpenURL("https://www.facebook.com/examplegamepage");
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void ButtonTwitterClick()
        {
            try
            {
                Application.OpenURL("https://twitter.com/ExampleStudio");
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void ButtonWebClick()
        {
            try
            {
                Application.OpenURL("https://www.game-studio.example");
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }

        public void ButtonInstagramClick()
        {
            try
            {
                Application.OpenURL("https://www.instagram.com/examplestudio");
            }
            catch (Exception ex)
            {
                LogHelper.LogDebug("Error: " + ex);
            }
        }
    }
}
