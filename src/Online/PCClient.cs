/*
 * Builds request URLs for the coupon service. GetBaseUrl joins the server address and page with
 * query parameters for device id, OS, app version, current culture, an optional paid-app flag and
 * a tick count; GetRedeemCoupons appends the app code and the coupon code. The values are read
 * from static PCContext and XQContext state.
 */
using System;
using UnityEngine;
using Zenvodor.XQuestARPG1.Common;
using Zenvodor.XQuestARPG1.Online;
using Zenvodor.XQuestARPG1.Online.Parser;
using Zenvodor.XQuestARPG1.Online.Entity;

namespace Zenvodor.XQuestARPG1.Online
{
    public class PCClient
    {
        private static string GetBaseUrl(string page, bool includePlayerId)
        {
            // The server address: the setting XQ_SERVER_ADDRESS (e.g. the coupon server stand-in on this machine), else the game's.
            string result = (Environment.GetEnvironmentVariable("XQ_SERVER_ADDRESS") ?? PCConsts.SERVER_ADDRESS) + page;
            // Device id and OS text are URL-escaped; the version number and culture are appended
            // as they are.
            result += "?" + PCConsts.STD_PARAM_DEVICEID + "=" + WWW.EscapeURL(PCContext.DeviceId);
            result += "&" + PCConsts.STD_PARAM_DEVICE_TYPE + "=" + WWW.EscapeURL(PCContext.OsVersion);
            result += "&" + PCConsts.STD_PARAM_APPVERSION + "=" + PCContext.AppVersionNumber;
            result += "&" + PCConsts.STD_PARAM_LANGUAGE + "=" + XQContext.CurrentCulture;
            if (PCContext.IsPaidApp)
            {
                result += "&" + PCConsts.STD_PARAM_PAIDAPP + "=" + "1";
            }
            // The current tick count makes each built URL differ from earlier ones.
            result += "&xxx=" + DateTime.Now.Ticks;

            return result;
        }

        public static string GetRedeemCoupons(string couponCode)
        {
            // The base URL already holds the "?" query, so the redeem parameters are joined with
            // "&".
            string result = GetBaseUrl(PCConsts.PAGE_REDEEM_COUPONS, false);
            result += "&" + PCConsts.STD_PARAM_APP_CODE + "=" + PCConsts.AppCodes.AQLEGENDS;
            result += "&" + PCConsts.STD_PARAM_COUPON_CODE + "=" + couponCode;
            return result;
        }
    }
}
