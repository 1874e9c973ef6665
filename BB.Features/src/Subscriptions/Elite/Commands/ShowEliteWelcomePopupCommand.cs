/*
 * Shows the welcome content that matches an Elite reward. A subscription reward opens the Elite
 * welcome popup. A boost reward triggers a requestable feature, chosen by whether the reward is a
 * first purchase. A reward that is neither does nothing. Each path runs in a child view context
 * that is disposed after the popup or feature completes. The triggering system is created through
 * the factory only when a boost is shown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Models.Rewards;
using BB.Features.Subscriptions.Elite.Views;
using BB.UI.ShowingBehavior;

namespace BB.Features.Subscriptions.Elite.Commands
{
    public class ShowEliteWelcomePopupCommand : IShowEliteWelcomePopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// A factory rather than an instance, so a triggering system is resolved for each boost
        /// popup shown.
        /// </summary>
        private readonly Func<IRequestableFeaturesTriggeringSystem> _requestableFeaturesTriggeringSystemFactory;

        public ShowEliteWelcomePopupCommand(IShowPopupCommand showPopupCommand,
            Func<IRequestableFeaturesTriggeringSystem> requestableFeaturesTriggeringSystemFactory)
        {
            _showPopupCommand = showPopupCommand;
            _requestableFeaturesTriggeringSystemFactory = requestableFeaturesTriggeringSystemFactory;
        }
        
        
        public async Task ExecuteAsync(ControllerBase controller, RewardModel eliteReward, IViewContext viewContext, CancellationToken token)
        {
            using (var tempContext = viewContext.CreateChild())
            {
                // The subscription check comes first, and it needs type Subscription, item id 1
                // and amount 1. Only a reward that fails it is tested as a boost.
                if (eliteReward.IsEliteSubscription())
                {
                    await ShowEliteSubscriptionPopupAsync(tempContext, token);
                }
                else if (eliteReward.IsEliteBoost())
                {
                    await ShowEliteBoostPopupAsync(controller, eliteReward, tempContext, token);
                }
            }
        }

        private async Task ShowEliteSubscriptionPopupAsync(IViewContext viewContext, CancellationToken token)
        {
            // The popup yields no result value (Unit), and its showing behavior keeps taps outside
            // the popup from closing it.
            await _showPopupCommand.CreateAndShowPopupAsync<IEliteWelcomePopup, Monosyne.Unit>(
                viewContext,
                token,
                showingBehavior: ShowingBehaviors.DefaultNoTapOutside);
        }
        
        private async Task ShowEliteBoostPopupAsync(ControllerBase controller, RewardModel eliteReward, IViewContext viewContext, CancellationToken token)
        {
            // A null Options or a FirstPurchase that is false or null selects EliteBoostPurchase;
            // only an explicit true selects EliteBoostPurchaseFirst.
            var featureToShow = (eliteReward.Options?.FirstPurchase == true)
                ? PredefinedRequestableFeaturesParams.EliteBoostPurchaseFirst
                : PredefinedRequestableFeaturesParams.EliteBoostPurchase;

            var requestableFeaturesTriggeringSystem = _requestableFeaturesTriggeringSystemFactory();
            await requestableFeaturesTriggeringSystem.TriggerSingleFeatureAsync(featureToShow, controller, viewContext, token);
        }
    }
}
