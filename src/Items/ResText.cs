/*
 * On Awake, writes the localized string for ResourceCode into the Text component on the same
 * object. Codes starting with "help" are looked up in XHelpRes and all others in XUIRes. If the
 * lookup returns the code itself, a not-found message is logged but the code is still displayed.
 * An empty result leaves the text unchanged. Any exception is caught and logged with the object
 * name.
 */
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenvodor.XQuestARPG1.Items
{
    public class ResText : MonoBehaviour
    {
        public string OriginalText;
        public string ResourceCode;

        #region functions

        void Awake()
        {
            LoadLanguageResource();
        }

        public void LoadLanguageResource()
        {
            try
            {
                // A null or empty ResourceCode skips the lookup silently and logs nothing.
                if (!string.IsNullOrEmpty(ResourceCode))
                {
                    string resourceText = null;

                    if (ResourceCode.StartsWith("help"))
                        resourceText = XHelpRes.GetString(ResourceCode);
                    else
                        resourceText = XUIRes.GetString(ResourceCode);

                    if (!string.IsNullOrEmpty(resourceText))
                    {
                        if (resourceText == ResourceCode)
                            LogHelper.LogDebug("RESOURCE NOT FOUND: " + ResourceCode + " ON OBJECT:" + (gameObject == null ? "NULL" : gameObject.name));

                        // Without a Text component the resolved string is only logged and not
                        // shown.
                        Text localizableText = gameObject.GetComponent<Text>();
                        if (localizableText != null)
                            localizableText.text = resourceText;
                        else
                            LogHelper.LogDebug("RESOURCE TEXT IS NOT ATTACHED TO TEXT OBJECT: " + ResourceCode + " ON OBJECT:" + (gameObject == null ? "NULL" : gameObject.name));
                    }
                    else
                        LogHelper.LogDebug("RESOURCE STRING IS EMPTY: " + ResourceCode + " ON OBJECT:" + (gameObject == null ? "NULL" : gameObject.name));
                }
            }
            catch (Exception)
            {
                LogHelper.LogDebug("Error loading resource: " + ResourceCode + " ON OBJECT:" + (gameObject == null ? "NULL" : gameObject.name));
            }
        }

        #endregion functions
    }
}
