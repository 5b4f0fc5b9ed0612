/*
 * Turns raw server text into error state on a BaseResult in two steps. ParseHttpResult rejects
 * empty or oversized text. ParseResult then matches standard error codes and "XXX#" custom
 * messages, and any other text leaves the result unchanged. Callers such as RedeemCouponParser run
 * these checks in that order and stop at the first error.
 */
using System;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Online;
using Zenvodor.XQuestARPG1.Online.Entity;

namespace Zenvodor.XQuestARPG1.Online.Parser
{
    public class CommonParser
    {
		/// <summary>
		/// Parses the https result.
		/// </summary>
		/// <param name="contents">Contents.</param>
		/// <param name="result">Result.</param>
		/// <returns>The http result.</returns>
        public static string ParseHttpResult(string contents, BaseResult result, int maxResponseSize)
        {
			// Check connection errors.
			if (string.IsNullOrEmpty(contents))
			{
				// Null or empty text is treated as a failed connection; the contents are still
				// returned unchanged.
				result.HasError = true;
				result.ErrorMessage = XRes.GetString("onlineconnectionerror") + Environment.NewLine + "(ERRER01)";
			}
			else if (contents.Length > maxResponseSize)
			{
				// For example, a 600-character reply with the 500 limit is flagged as an error.
				result.HasError = true;
				result.ErrorMessage = XRes.GetString("onlineconnectionerror") + Environment.NewLine + "(ERREX01)";
			}
			
			return contents;
        }

		/// <summary>
		/// Parses the result.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="result">Result.</param>
		public static void ParseResult(string content, BaseResult result)
		{
			// Only exact matches count, so a reply such as "9980" passes through unflagged.
			if (content == PCConsts.ERROR_DB_CONNECTION ||
			    content == PCConsts.ERROR_DB_QUERY ||
			    content == PCConsts.ERROR_GENERIC)
			{
				result.HasError = true;
				result.ErrorCode = content;
				result.ErrorMessage = XRes.GetString("onlineconnectionerror") + "(" + content + ")";
			}
			else if (content == PCConsts.ERROR_PARAMS_INCORRECT)
			{
				result.HasError = true;
				result.ErrorCode = content;
				result.ErrorMessage = XRes.GetString("onlineconnectionerror") + "(ERRPM01)";
			}
			else if (content.StartsWith(PCConsts.STD_RESULT_CUSTOM_MESSAGE))
			{
				result.HasError = true;
				// For "XXX#Bad code" the split gives ["XXX", "Bad code"] and the message becomes
				// "Bad code"; a bare "XXX" gets the generic message. No ErrorCode is set in this
				// branch.
				string[] customError = content.Split(new string[] { PCConsts.STD_SEPARATOR }, StringSplitOptions.None);
				if (customError.Length >= 2)
				{
					result.ErrorMessage = customError[1];
				}
				else
				{
					result.ErrorMessage = XRes.GetString("onlineconnectionerror") + "(!777!)";
				}
			}
		}
    }
}
