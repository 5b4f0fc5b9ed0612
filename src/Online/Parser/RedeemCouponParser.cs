/*
 * Turns the coupon server's reply into a RedeemCouponResult. It first runs the shared size and
 * standard-error checks, then the specific result codes, and only then splits "#"-separated coupon
 * fields. Each stage returns as soon as it decides the outcome, so only one of the flags
 * IsNotFound, IsExpired, IsAlreadyUsed, IsMinAppVersionOld, IsOk or HasError is set.
 */
using System;
using Zenvodor.XQuestARPG1.Engine.Language;
using Zenvodor.XQuestARPG1.Online;
using Zenvodor.XQuestARPG1.Online.Entity;

namespace Zenvodor.XQuestARPG1.Online.Parser
{
    public class RedeemCouponParser
    {
		/// <summary>
		/// Parses the result.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <returns>The result.</returns>
        public static RedeemCouponResult ParseResult(string content)
        {
			RedeemCouponResult result = new RedeemCouponResult();
			
			// C1.Parse http response --------------.
			CommonParser.ParseHttpResult(content, result, PCConsts.MAX_RESPONSE_SIZE_STD);
			// Returning here keeps null text away from the string comparisons below.
			if (result.IsCancelled || result.HasError)
			{
				return result;
			}
			
			// C2.Check standard errors --------------.
			CommonParser.ParseResult(content, result);
			if (result.HasError)
				return result;
			
			// C3.Check specific errors --------------.
			if (content == PCConsts.RED_RESULT_NOT_FOUND)
			{
				result.IsNotFound = true;
				return result;
			}
			// These codes must be tested before the split: a bare "11" splits into one field and
			// would otherwise be reported as a data error.
			if (content == PCConsts.RED_RESULT_EXPIRED)
			{
				result.IsExpired = true;
				return result;
			}
			if (content == PCConsts.RED_RESULT_ALREADY_USED)
			{
				result.IsAlreadyUsed = true;
				return result;
			}
			if (content == PCConsts.RED_RESULT_MIN_APP_VERSION_OLD)
			{
				result.IsMinAppVersionOld = true;
				return result;
			}
			
			// Main: response processing.
			string[] splits = content.Split(new string[] { PCConsts.STD_SEPARATOR }, StringSplitOptions.None);
			// For example, "7#ABC#gold#50#Fifty coins" gives CouponId "7", CouponCode "ABC",
			// PerkCode "gold", PerkQuantity 50 and PerkDescription "Fifty coins". Extra fields are
			// ignored, and a non-numeric quantity becomes 0.
			if (splits.Length >= 5)
			{
				int index = 0;	
				result.CouponId = splits[index++];
				result.CouponCode = splits[index++];
				result.PerkCode = splits[index++];
				result.PerkQuantity = PCHelper.ConvertServerToInt(splits[index++]);
				result.PerkDescription = splits[index++];
				result.IsOk = true;
				return result;
			}
			else
			{
				// Fewer than five fields counts as malformed data.
				result.HasError = true;
				result.ErrorMessage = XRes.GetString("onlineDataError");
				return result;
			}
        }
    }
}
