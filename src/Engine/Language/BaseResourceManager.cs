/*
 * Loads key=value text resources from Unity's Resources folder under Lang/ into a base dictionary.
 * For any culture other than English it also loads a localized dictionary, and lookups try the
 * localized set before the base set. Loading happens once, in the constructor, with the culture
 * read from XQContext at that moment. Load errors are logged and keep whatever entries were read
 * so far.
 */
using System;
using System.Collections.Generic;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Utilities;

namespace Zenvodor.XQuestARPG1.Engine.Language
{
    public class BaseResourceManager
    {
        public string BaseFileName;
        public string LocalFileName;
        public bool IsAutoGen;
        public string Culture;
        public Dictionary<string, string> LocalizedEntries;
        public Dictionary<string, string> BaseEntries;

        public BaseResourceManager(string fileName) : this(fileName, false)
        {
        }

        public BaseResourceManager(string fileName, bool isAutoGen)
        {
            BaseFileName = fileName;
            IsAutoGen = isAutoGen;
            if(isAutoGen)
            {
                // For example, "zspellsres" becomes "AutoGen/zspellsres", and this prefix also
                // carries into the localized file name.
                BaseFileName = "AutoGen/" + BaseFileName;
            }
            LoadResources();
        }

        private void LoadResources()  
        {
            try
            {
                BaseEntries = new Dictionary<string, string>();
                LocalizedEntries = null;

                Culture = XQContext.CurrentCulture;
                // A culture such as "fr-FR" is cut to "fr"; values of two characters or fewer stay
                // as they are.
                if (Culture != null && Culture.Length > 2)
                {
                    Culture = Culture.Substring(0, 2);
                }
                LogHelper.LogDebug("Resource manager loading with culture: " + Culture);

                LoadResources(BaseFileName, BaseEntries);


                if (!string.IsNullOrEmpty(Culture) && Culture != "en")
                {
                    string localizedFileName = 
                        (IsAutoGen ? string.Empty : Culture + "/") + 
                        BaseFileName + "-" +
                        Culture;
                    LocalizedEntries = new Dictionary<string, string>();
                    LoadResources(localizedFileName, LocalizedEntries);
                }
            }
            catch (Exception exc)
            {
                UnityEngine.Debug.LogError("Error initializing resources: " + exc);
            }
        }

        private void LoadResources(string fileName, Dictionary<string, string> entries)
        {
            try
            {
                UnityEngine.TextAsset fileText = UnityEngine.Resources.Load("Lang/" + fileName) as UnityEngine.TextAsset;
                if (fileText != null)
                {
                    string contents = fileText.text;
                    if (!string.IsNullOrEmpty(contents))
                    {
                        string[] lines = contents.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                        if (lines != null)
                        {
                            string curKey = string.Empty;
                            string curValue = string.Empty;
                            int pos;
                            foreach (string curLine in lines)
                            {
                                // Only an '=' after the first character starts an entry. The key
                                // is the trimmed, lower-cased text before the '=', and the value
                                // is everything after it, untrimmed, so "Title = A=B" gives key
                                // "title" and value " A=B".
                                if ((pos = curLine.IndexOf("=")) > 0)
                                {
                                    // The previous entry is stored only now that it is complete;
                                    // for duplicate keys the first occurrence is kept.
                                    if (curKey.Length > 0 && !entries.ContainsKey(curKey))
                                    {
                                        entries.Add(curKey, curValue);
                                    }
                                    curKey = curLine.Substring(0, pos).Trim().ToLower();
                                    curValue = curLine.Substring(pos + 1);
                                }
                                else
                                {
                                    // Any other line, even an empty one, continues the current
                                    // value on a new line. Text before the first key is never
                                    // stored, because curKey is still empty when it is flushed.
                                    curValue += Environment.NewLine + curLine;
                                }
                            }
                            // Flushes the last entry, since no later key line will store it.
                            if (curKey.Length > 0 && !entries.ContainsKey(curKey))
                            {
                                entries.Add(curKey, curValue);
                            }
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("Resource file not found: " + fileName);
                }
            }
            catch (Exception exc)
            {
                UnityEngine.Debug.LogError("Error initializing resources: " + exc);
            }
        }

        /// <summary>
        /// Missing keys throw and are swallowed, and an empty value counts as missing. The lookup
        /// therefore falls back from localized to base, and finally logs and returns the key
        /// itself.
        /// </summary>
        public string GetString(string key)
        {
            string res = string.Empty;
            try
            {
                if(LocalizedEntries != null)
                {
                    res = LocalizedEntries[key.Trim().ToLower()];
                }
            }
            catch { }

            if(string.IsNullOrEmpty(res))
            {
                try
                {
                    res = BaseEntries[key.Trim().ToLower()];
                }
                catch { }
            }

            if (string.IsNullOrEmpty(res))
            {
                UnityEngine.Debug.LogError("Cannot find resource key: '" + key + "' ");
                res = key;
            }
            return res;
        }
    }
}
