using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zenvodor.XQuestARPG1.Online
{
    public class PCHelper
    {
		/// <summary>
		/// Converts the server to local date.
		/// </summary>
		/// <returns>The server to local date.</returns>
		/// <param name="serverStr">Server string.</param>
		public static DateTime ConvertServerToLocalDate(string serverStr)
		{
			if (!string.IsNullOrEmpty(serverStr))
			{
				DateTime date;
				// The text must match DATETIME_FORMAT exactly. AssumeUniversal reads it as UTC
				// before it is shifted to local time.
				if (DateTime.TryParseExact(
					serverStr,
					PCConsts.DATETIME_FORMAT,
					CultureInfo.InvariantCulture,
					DateTimeStyles.AssumeUniversal,
					out date))
				{
					return date.ToLocalTime();
				}
			}
			// Null, empty or malformed input gives MinValue. Callers must treat that as "no date".
			return DateTime.MinValue;
		}
		
		/// <summary>
		/// Converts the server to bool.
		/// </summary>
		/// <returns><c>true</c>, if server to bool was converted, <c>false</c> otherwise.</returns>
		/// <param name="serverStr">Server string.</param>
		public static bool ConvertServerToBool(string serverStr)
		{
			if (!string.IsNullOrEmpty(serverStr))
			{
				// Only exactly "1" or "true" count. The match is case-sensitive, so "True" gives
				// false.
				return serverStr == PCConsts.STD_RESULT_OK || serverStr == "true";
			}
			return false;
		}
		
		/// <summary>
		/// Converts the server to int.
		/// </summary>
		/// <returns>The server to int.</returns>
		/// <param name="serverStr">Server string.</param>
		public static int ConvertServerToInt(string serverStr)
		{
			if (!string.IsNullOrEmpty(serverStr))
			{
				int i;
				if (int.TryParse(serverStr, out i))
				{
					return i;
				}
			}
			// Null, empty, non-numeric and out-of-range input all return 0, the same as a real
			// zero.
			return 0;
		}
		
		/// <summary>
		/// Converts the server to long.
		/// </summary>
		/// <returns>The server to long.</returns>
		/// <param name="serverStr">Server string.</param>
		public static long ConvertServerToLong(string serverStr)
		{
			if (!string.IsNullOrEmpty(serverStr))
			{
				long l;
				if (long.TryParse(serverStr, out l))
				{
					return l;
				}
			}
			return 0;
		}


		/// <summary>
		/// Gets the safe value.
		/// </summary>
		/// <returns>The safe value.</returns>
		/// <param name="value">Value.</param>
		public static string GetSafeValue(string value)
		{
			string targetValue = value;
			if (string.IsNullOrEmpty(targetValue))
			{
				return string.Empty;
			}
			
			// Separators become '*' so a value cannot split a '#' or '|' delimited message. For
			// example, "a#b|c!" becomes "a*b*c*".
			targetValue = targetValue.Replace(PCConsts.STD_SEPARATOR, PCConsts.SAFE_CHARACTER);
			targetValue = targetValue.Replace(PCConsts.LINE_SEPARATOR, PCConsts.SAFE_CHARACTER);
			
			// Remove non-alphanumeric chars.
			try
			{
				string regexSearch = "[^a-zA-Z0-9 _]";
				Regex nonAlphanum = new Regex(regexSearch);
				targetValue = nonAlphanum.Replace(targetValue, PCConsts.SAFE_CHARACTER);
			}
			catch
			{}
			
			return targetValue;
		}
	}
}
