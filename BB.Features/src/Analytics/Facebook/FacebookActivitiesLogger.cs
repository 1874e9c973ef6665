/*
 * Turns game events into Facebook app events. Each level change logs a level-achieved event.
 * Crossing level 10 upward also logs an achievement-unlocked event. Cash purchases log a purchase
 * event with the parsed price, the currency and whether it was the first payment. The starting
 * level comes from the game session. Dispose detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.Payments;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using Facebook.Common;
using XLog;

namespace BB.Features.Analytics.Facebook
{
    internal class FacebookActivitiesLogger : IAuthScopeInitializer, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("FacebookActivitiesLogger");

        private const string LevelAchievedEventName = "fb_mobile_level_achieved";
        private const string LevelParameterName = "fb_level";
        /// <summary>
        /// Level threshold for the achievement-unlocked event.
        /// </summary>
        private const int AchievementLevel = 10;
        private const string AchievementUnlockedEventName = "fb_mobile_achievement_unlocked";
        private const string PurchaseEventName = "fb_mobile_purchase";
        private const string CurrencyParameterName = "fb_currency";
        private const string PurchaseTypeParameterName = "fb_purchase_type";
        private const string FirstPurchaseType = "first_purchase";
        private const string RegularPurchaseType = "regular_purchase";

        private readonly IFacebook _facebook;
        private readonly IExperienceEventProducer _experienceEventProducer;
        private readonly IPaymentsEventProducer _paymentsEventProducer;

        /// <summary>
        /// Last level seen; LogAchievementUnlocked compares against it to detect the crossing.
        /// </summary>
        private long _currentLevel;

        public FacebookActivitiesLogger(GameSession gameSession, IFacebook facebook, IExperienceEventProducer experienceEventProducer,
            IPaymentsEventProducer paymentsEventProducer)
        {
            _facebook = facebook;
            _experienceEventProducer = experienceEventProducer;
            _paymentsEventProducer = paymentsEventProducer;
            _currentLevel = gameSession.UserInventory.LevelInfo.Level;

            _experienceEventProducer.LevelChanged += OnLevelChanged;
            _paymentsEventProducer.Bought += OnBought;
        }

        public void Dispose()
        {
            _experienceEventProducer.LevelChanged -= OnLevelChanged;
            _paymentsEventProducer.Bought -= OnBought;
        }

        private void OnLevelChanged(LevelInfoModel levelInfoModel)
        {
            var newLevel = levelInfoModel.Level;
            // A repeated notification with an unchanged level logs nothing.
            if (_currentLevel != newLevel)
            {
                LogLevelAchieved(newLevel);
                // This must run before _currentLevel is updated, because the crossing check reads
                // the old level. For example, 9→10 logs the achievement, 10→11 does not, and 8→12
                // does. After a drop such as 12→5, a later 5→11 logs it again.
                LogAchievementUnlocked(newLevel);
                _currentLevel = newLevel;
            }
        }

        private void OnBought(PaymentTicket paymentTicket)
        {
            // Non-cash payment tickets are ignored.
            if (paymentTicket is CashPaymentTicket cashPaymentTicket)
            {
                var parameters = new Dictionary<string, string>
                {
                    {CurrencyParameterName, cashPaymentTicket.DisplayCurrency},
                    {PurchaseTypeParameterName, cashPaymentTicket.FirstPayment ? FirstPurchaseType : RegularPurchaseType}
                };
                // Parsed with the invariant culture and NumberStyles.Float. "4.99" becomes 4.99,
                // but "4,99" fails and only an error is logged, with no purchase event.
                if (double.TryParse(cashPaymentTicket.DisplayCost, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var price))
                {
                    _facebook.LogEvent(PurchaseEventName, price, parameters);
                }
                else
                {
                    Log.Error($"Failed to parse product cost. ({cashPaymentTicket.DisplayCost})");
                }
            }
        }

        private void LogLevelAchieved(long level)
        {
            var parameters = new Dictionary<string, string>
            {
                {LevelParameterName, level.ToString()}
            };
            _facebook.LogEvent(LevelAchievedEventName, parameters);
        }

        private void LogAchievementUnlocked(long level)
        {
            if (_currentLevel < AchievementLevel && level >= AchievementLevel)
            {
                var parameters = new Dictionary<string, string>();
                _facebook.LogEvent(AchievementUnlockedEventName, parameters);
            }
        }
    }
}
