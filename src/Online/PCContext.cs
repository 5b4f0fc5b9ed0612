/*
 * Holds device and app details in static fields. The static constructor fills them on first use:
 * device id and OS come from Unity's SystemInfo, and the version number is fixed in Init.
 * GetPropertiesString formats them as comma-separated name=value pairs.
 */
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Online
{
	public class PCContext
	{
		public static string DeviceId;
		public static int AppVersionNumber;
		public static string OsVersion;
		public static bool IsPaidApp;

		public static bool IsLoaded;

		static PCContext()
		{
			DeviceId = string.Empty;
			OsVersion = string.Empty;
			IsLoaded = false;
			
			Init();
		}

		public static void Init()
		{
			DeviceId = SystemInfo.deviceUniqueIdentifier;
			AppVersionNumber = 112;
			OsVersion = SystemInfo.operatingSystem;
		}

		public static string GetPropertiesString()
		{
			return "DeviceID=" + DeviceId
				+ ",AppVersion=" + AppVersionNumber
				+ ",OsVersion=" + OsVersion;
		}
	}
}
