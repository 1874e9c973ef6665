/*
 * Fills the coupon inbox from a gift center response. Coupon DTOs are converted to CouponModel
 * objects, and a view is created asynchronously for each model and added to InboxView. A view that
 * fails to create is reported as a ReportableError with the coupon as context. Each view's
 * Accepted event is wired to OnAccepted, and a matching unsubscribe Disposable is kept in
 * _unsubscriptions, which is cleared on each refresh and on dispose. Accepting a coupon looks it
 * up by uuid in the latest models, sends activation analytics if it is not yet activated, and
 * bubbles an OpenStoreEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Events;
using BB.Features.GiftCenter.Coupons.Analytics;
using BB.Features.GiftCenter.Coupons.ErrorHandling;
using BB.Features.GiftCenter.Coupons.Models;
using BB.Features.GiftCenter.Coupons.Views;
using BB.Features.GiftCenter.InboxGifts;
using BB.Features.Store.Impression;
using BB.Utils;
using Core.Utils;

namespace BB.Features.GiftCenter.Coupons
{
    public class CouponsInboxController : ItemsInboxControllerBase
    {
        private readonly IInboxCouponViewFactory _inboxCouponViewFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IInboxCouponModelConverter _couponModelConverter;
        private readonly ICouponAnalytics _couponAnalytics;

        /// <summary>
        /// Models from the latest non-empty response. OnAccepted searches this array, so it must
        /// hold the coupon behind every subscribed view.
        /// </summary>
        private CouponModel[] _couponsModels;
        /// <summary>
        /// One entry per subscribed view; disposing an entry removes OnAccepted from that view.
        /// </summary>
        private readonly List<IDisposable> _unsubscriptions = new List<IDisposable>();

        public CouponsInboxController(Parameters parameters,
            IInboxCouponViewFactory inboxCouponViewFactory,
            IErrorHandler errorHandler,
            IInboxCouponModelConverter couponModelConverter,
            ICouponAnalytics couponAnalytics) : base(parameters)
        {
            _inboxCouponViewFactory = inboxCouponViewFactory;
            _errorHandler = errorHandler;
            _couponModelConverter = couponModelConverter;
            _couponAnalytics = couponAnalytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            DisposeSubscriptions();
        }

        public async Task UpdateDataAsync(GiftCenterResponse giftCenterResponse)
        {
            // An empty or missing coupon list returns before anything changes, so the previous
            // models and subscriptions stay in place.
            if (giftCenterResponse.coupons.IsNullOrEmpty())
            {
                return;
            }

            _couponsModels = _couponModelConverter.Convert(giftCenterResponse.coupons);
            // Releases the subscriptions to views from the previous refresh before any new view
            // subscribes.
            DisposeSubscriptions();

            foreach (var model in _couponsModels)
            {
                var result = await _inboxCouponViewFactory.CreateInboxCouponItemViewAsync(model, StopToken);

                // The controller may have been stopped or disposed during the await. In that case
                // a completed view is disposed instead of being added, and the loop stops.
                if (IsControllerDead)
                {
                    result.DisposeIfCompleted();
                    break;
                }

                if (result.IsCompleted)
                {
                    IInboxCouponItemView view = result.Result;
                    view.Accepted += OnAccepted;

                    // The lambda captures this view, so disposing the entry detaches the handler
                    // from exactly this view.
                    _unsubscriptions.Add(new Disposable(() =>
                    {
                        view.Accepted -= OnAccepted;
                    }));

                    InboxView.AddInboxItem(view);
                }
                else
                {
                    var error = new ReportableError(Errors.CouponSkinCreationFailed, 
                        "Coupon skin creation failed.").WithErrorContext(new CouponErrorContext(model));
                    
                    _errorHandler.Handle(error);
                }
            }
        }

        private void DisposeSubscriptions()
        {
            _unsubscriptions.ForEach(d => d.Dispose());
            _unsubscriptions.Clear();
        }

        private void OnAccepted(string couponUuid)
        {
            var coupon = _couponsModels.First(m => m.Uuid == couponUuid);

            if (!coupon.IsActivated)
            {
                _couponAnalytics.SendCouponActivated();
            }
            
            var openStoreEvent = new OpenStoreEvent(coupon.StoreTab, StoreOpeningContext.CreateWithCoupon(StoreSourceType.GiftCenterFromCoupon, coupon.OpenStoreInstrumentationId, coupon.Uuid));
            DispatchBubblingEvent(openStoreEvent);
        }
    }
}
