using System;
using System.Text;

namespace Zenvodor.XQuestARPG1.Engine.Language
{
    public class XQuestsRes
    {
        private const string FILE_NAME = "zquestsres";
        protected static BaseResourceManager resManager;

        /// <summary>
        /// The manager is created lazily with the argument true and cached in the static field
        /// until Reset.
        /// </summary>
        public static BaseResourceManager ResourceManager
        {
            get 
            {
                if (resManager == null)
                {
                    resManager = new BaseResourceManager(FILE_NAME, true);
                }
                return resManager;
            }
        }

        public static string GetString(string key)
        {
            // On any exception, the lookup logs at debug level and returns an empty string rather
            // than throwing.
            try
            {
                return ResourceManager.GetString(key);
            }
            catch (Exception exc)
            {
                Utilities.LogHelper.LogDebug("Error getting string: " + exc);
            }
            return string.Empty;
        }

        public static void Reset()
        {
            resManager = null;
        }
    }
}
