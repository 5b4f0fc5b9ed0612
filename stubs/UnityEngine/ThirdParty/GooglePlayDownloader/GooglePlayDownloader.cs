// Stand-in for Google Play's APK-expansion (OBB) downloader plug-in: the game does not run on Android here, so there is nothing to fetch.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        return false;
    }

    /// <summary>The expansion-file folder on Android's external storage; null: there is no such storage here.</summary>
    public static string GetExpansionFilePath()
    {
        return null;
    }

    /// <summary>The main OBB file ("main.VERSION.PACKAGE.obb") in expansionFilePath, or null when it is not there.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath) || !Directory.Exists(expansionFilePath))
        {
            return null;
        }
        string[] files = Directory.GetFiles(expansionFilePath, "main.*." + Application.identifier + ".obb");
        return files.Length > 0 ? files[0] : null;
    }

    /// <summary>Starts the Play Store download of the expansion file, which only exists on Android.</summary>
    public static void FetchOBB()
    {
    }
}
