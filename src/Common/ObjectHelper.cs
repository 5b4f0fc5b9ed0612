using Newtonsoft.Json;

namespace Zenvodor.XQuestARPG1.Common
{
    /// <summary>
    /// JSON (de)serialization of the game's stored objects (slots, settings, stats...).
    /// </summary>
    public static class ObjectHelper<T>
    {
        /// <summary>
        /// Used for writing only. A member that leads back to an object already being written is
        /// left out, so it reads back as its default value.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string JSonSerialize(T obj)
        {
            return JsonConvert.SerializeObject(obj, SerializerSettings);
        }

        public static T JSonDeserialize(string json)
        {
            return JSonDeserialize(json, false);
        }

        /// <summary>
        /// Reads the object; with ignoreErrors a value that cannot be read is skipped and the rest is kept
        /// (for settings written by other versions of the game).
        /// </summary>
        public static T JSonDeserialize(string json, bool ignoreErrors)
        {
            // Reading uses fresh default settings, not SerializerSettings.
            var settings = new JsonSerializerSettings();
            if (ignoreErrors)
            {
                // A member that fails to read is skipped and keeps its default value; the rest of
                // the object is still filled in.
                settings.Error = (sender, args) => args.ErrorContext.Handled = true;
            }
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
