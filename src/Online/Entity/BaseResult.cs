/*
 * Holds the outcome of an online request: success, cancellation and error flags plus an error code
 * and message. RedeemCouponResult extends it with coupon-specific failure reasons and the granted
 * perk's details.
 */
namespace Zenvodor.XQuestARPG1.Online.Entity
{
    public class BaseResult
    {
        #region Properties

        public bool IsOk
        {
            get;
            set;
        }

        public bool IsCancelled
        {
            get;
            set;
        }

        public bool HasError
        {
            get;
            set;
        }

        public string ErrorCode
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }

        #endregion Properties
    }

    /// <summary>
    /// Adds reasons why a coupon was rejected and describes the coupon and perk it redeemed.
    /// </summary>
    public class RedeemCouponResult : BaseResult
    {
        public bool IsNotFound;

        public bool IsExpired;

        public bool IsAlreadyUsed;

        public bool IsMinAppVersionOld;

        public string CouponId;

        public string CouponCode;

        public string PerkCode;

        public int PerkQuantity;

        public string PerkDescription;
    }
}
