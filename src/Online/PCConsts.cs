/*
 * Holds the string and size constants shared by the online code: the server page, query parameter
 * names, result and error codes compared against whole responses, and the separators used to split
 * response fields. PCClient reads the parameter names, and the parsers and PCHelper read the codes
 * and separators.
 */
namespace Zenvodor.XQuestARPG1.Online
{
    public class PCConsts
    {
		public const string SERVER_ADDRESS = "http://services.example/";
		
		public const string PAGE_REDEEM_COUPONS = "redeemcoupons.php";

		/// <summary>
		/// Server dates are parsed with this exact format and taken as UTC by
		/// PCHelper.ConvertServerToLocalDate.
		/// </summary>
		public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		// Max Response Sizes.
		public const int MAX_RESPONSE_SIZE_SMALL = 100;
		/// <summary>
		/// Limits on response length in characters, passed to CommonParser.ParseHttpResult; the
		/// coupon parser uses the standard 500.
		/// </summary>
		public const int MAX_RESPONSE_SIZE_STD = 500;
		public const int MAX_RESPONSE_SIZE_LEV1 = 4000;
		public const int MAX_RESPONSE_SIZE_LEV2 = 1000000;

		// Standard Request Parameters.
		public const string STD_PARAM_DEVICEID = "z";
		/// <summary>
		/// Query parameter names appended by PCClient.GetBaseUrl.
		/// </summary>
		public const string STD_PARAM_DEVICE_TYPE = "x";
		public const string STD_PARAM_PAIDAPP = "y";
		public const string STD_PARAM_APPVERSION = "w";
		public const string STD_PARAM_PLAYERID = "u";
		public const string STD_PARAM_LANGUAGE = "t";

		// REDEEM COUPONS Request Parameters.
		public const string STD_PARAM_TARGET_APP_CODE = "l";
		public const string STD_PARAM_PERK_CODE = "m";
		public const string STD_PARAM_PERK_QTY = "n";
		public const string STD_PARAM_PERK_DESC = "o";
		public const string STD_PARAM_SOURCE_APP_CODE = "p";
		/// <summary>
		/// Coupon code and app code are the two used by PCClient.GetRedeemCoupons.
		/// </summary>
		public const string STD_PARAM_COUPON_CODE = "r";
		public const string STD_PARAM_APP_CODE = "s";
		public const string STD_PARAM_COUPON_ID = "i";

		// Redeem Coupon Results.
		public const string RED_RESULT_NOT_FOUND = "10";
		/// <summary>
		/// Whole-response codes that RedeemCouponParser turns into specific flags rather than
		/// errors.
		/// </summary>
		public const string RED_RESULT_EXPIRED = "11";
		public const string RED_RESULT_ALREADY_USED = "12";
		public const string RED_RESULT_MIN_APP_VERSION_OLD = "13";

		// Safe chars.
		public const string SAFE_CHARACTER = "*";

		// Reorder Separators.
		public const string STD_SEPARATOR = "#";

		// List Separators.
		public const string LINE_SEPARATOR = "|";


		// STANDARD RESULTS.
		public const string STD_RESULT_OK = "1";
		/// <summary>
		/// "1" is also what PCHelper.ConvertServerToBool reads as true.
		/// </summary>
		public const string STD_RESULT_KO = "0";
		/// <summary>
		/// Prefix of a server message of the form "XXX#text".
		/// </summary>
		public const string STD_RESULT_CUSTOM_MESSAGE = "XXX";

		// Server Errors
		public const string ERROR_PARAMS_INCORRECT = "999";
		/// <summary>
		/// Whole-response codes that CommonParser.ParseResult turns into errors.
		/// </summary>
		public const string ERROR_DB_CONNECTION = "998";
		public const string ERROR_DB_QUERY = "997";
		public const string ERROR_GENERIC = "996";

		public const string MYSQL_ERR_DUPLICATE = "1062";

		public const string WP7_DEVICE_PREFIX = "WP7.";
		public const string WP8_DEVICE_PREFIX = "WP8.";
		public const string ANDROID_DEVICE_PREFIX = "AND.";
		public const string IOS_DEVICE_PREFIX = "IOS.";

		public class AppCodes
		{
			/// <summary>
			/// Sent as the app code in the redeem URL.
			/// </summary>
			public const string AQLEGENDS = "aqlegends";
		}
    }
}
