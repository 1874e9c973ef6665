/*
 * Reports user activity to AppSee for as long as it is subscribed. Level changes become level-up
 * events, cash purchases become first-purchase or purchase events, and non-repeating top-screen
 * changes become screen logs. The constructor attaches handlers to the three producers and Dispose
 * detaches the same handlers, so Dispose must run for logging to stop.
 */
using System;
using BB.Assets;
using BB.Features.Composition.Infra;
using BB.Features.Payments;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using BB.ScreenTracking;
using JetBrains.Annotations;

namespace BB.Features.Analytics.AppSee
{
    [UsedImplicitly]
    class ActivitesListenerForAppSee : IAuthScopeInitializer, IDisposable
    {
        private readonly IAppSee _appSee;
        private readonly IExperienceEventProducer _experienceEventProducer;
        private readonly IPaymentsEventProducer _paymentsEventProducer;
        private readonly IScreenTracker _screenTracker;

        /// <summary>
        /// Holds the last name sent to LogScreen. It starts null, so the first non-empty screen
        /// name is always logged.
        /// </summary>
        private string _lastTopScreenName;

        public ActivitesListenerForAppSee(IAppSee appSee, IExperienceEventProducer experienceEventProducer, IPaymentsEventProducer paymentsEventProducer, IScreenTracker screenTracker)
        {
            _appSee = appSee;
            _experienceEventProducer = experienceEventProducer;
            _paymentsEventProducer = paymentsEventProducer;
            _screenTracker = screenTracker;

            _experienceEventProducer.LevelChanged += OnLevelChanged;
            _paymentsEventProducer.Bought += OnBought;
            _screenTracker.OnTopScreenChanged += OnTopScreenChanged;
        }

        public void Dispose()
        {
            _experienceEventProducer.LevelChanged -= OnLevelChanged;
            _paymentsEventProducer.Bought -= OnBought;
            _screenTracker.OnTopScreenChanged -= OnTopScreenChanged;
        }

        private void OnLevelChanged(LevelInfoModel levelInfoModel)
        {
            _appSee.LogEvent(AppSeeEvents.LevelUp(levelInfoModel.Level));
        }

        private void OnBought(PaymentTicket paymentTicket)
        {
            // Only cash tickets are reported and other ticket types are ignored. FirstPayment
            // picks the event: true logs FirstPurchase and false logs Purchase.
            if (paymentTicket is CashPaymentTicket cashTicket)
            {
                _appSee.LogEvent(cashTicket.FirstPayment ? AppSeeEvents.FirstPurchase() : AppSeeEvents.Purchase());
            }
        }

        private void OnTopScreenChanged(IContentView topScreen, string topScreenName)
        {
            // Skips null or empty names and repeats of the previous name, so the screens A, A, B,
            // A log A, B, A.
            if (!string.IsNullOrEmpty(topScreenName) && topScreenName != _lastTopScreenName)
            {
                _lastTopScreenName = topScreenName;
                _appSee.LogScreen(topScreenName);
            }
        }
    }
}
