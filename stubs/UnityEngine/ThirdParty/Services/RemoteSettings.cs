// Stand-in for Unity Remote Settings: there is no settings server, so every value is the default asked with and no update ever arrives.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static bool WasLastUpdatedFromServer()
        {
            return false;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }
    }
}
