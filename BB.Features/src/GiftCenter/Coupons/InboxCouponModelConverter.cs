/*
 * Maps coupon DTOs to coupon models, then keeps only the models whose asset is set, reporting each
 * rejected coupon through the injected error handler before dropping it.
 */
using System;
using System.Linq;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.GiftCenter.Coupons.ErrorHandling;
using BB.Features.GiftCenter.Coupons.Models;
using BB.Utils;

namespace BB.Features.GiftCenter.Coupons
{
    public class InboxCouponModelConverter : IInboxCouponModelConverter
    {
        private readonly IErrorHandler _errorHandler;

        public InboxCouponModelConverter(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public CouponModel[] Convert(CouponDto[] coupons)
        {
            // Coupons with an empty asset are reported and dropped, so the result can be shorter
            // than the input.
            return coupons.SelectArray(d => d.ToModel()).Where(ValidateCouponModel).ToArray();
        }

        /// <summary>
        /// Used as the Where predicate, so it runs once per converted model; a null or empty Asset
        /// produces one report, carrying the model as context, and returns false.
        /// </summary>
        private bool ValidateCouponModel(CouponModel model)
        {
            if (string.IsNullOrEmpty(model.Asset))
            {
                var error = new ReportableError(Errors.CouponSkinAssetIsEmpty, 
                    "Coupon couldn't be created because asset is empty.").WithErrorContext(new CouponErrorContext(model));
                
                _errorHandler.Handle(error);
                return false;
            }

            return true;
        }
    }
}
