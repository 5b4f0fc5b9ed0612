// Stand-in for Google Play's APK-expansion (OBB) downloader plug-in: the game does not run on Android here, so there is nothing to fetch.

public class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        // Always false; the plug-in gives true when running on Android.
        return false;
    }

    /// <summary>The expansion-file folder on Android's external storage; null: there is no such storage here.</summary>
    public static string GetExpansionFilePath()
    {
        return null;
    }

    /// <summary>The main OBB file in expansionFilePath; null: there is no expansion file here.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        return null;
    }

    /// <summary>Starts the Play Store download of the expansion file, which only exists on Android.</summary>
    public static void FetchOBB()
    {
    }
}
