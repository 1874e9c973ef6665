/*
 * Shows the extended last-round-results popup. It asks the factory for a configured popup and
 * returns quietly if none comes back. When the rewards include XP, it adds an XP-increase
 * animation on the popup's level progress view. It then awaits the show and disposes the popup
 * once the show finishes or throws.
 */
using System.Collections.Generic;
using System.Threading;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views;
using BB.Features.Models.Rewards;
using BB.UI.ShowingBehavior;
using BB.Commands;
using BB.Controllers;
using Core;
using System.Linq;
using System.Threading.Tasks;

#pragma warning disable SA1201

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended
{
    using M = Monosyne.Unit;

    internal class ShowLastRoundResultsExtendedPopupCommand : IShowLastRoundResultsExtendedPopupCommand
    {
        private readonly ILastRoundResultsExtendedPopupFactory _lastRoundSummaryPopupFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ILastRoundResultsPopupAnimationFactory _lastRoundResultsPopupAnimationFactory;

        public ShowLastRoundResultsExtendedPopupCommand(
            ILastRoundResultsExtendedPopupFactory lastRoundSummaryPopupFactory,
            IShowPopupCommand showPopupCommand,
            ILastRoundResultsPopupAnimationFactory lastRoundResultsPopupAnimationFactory)
        {
            _lastRoundSummaryPopupFactory = lastRoundSummaryPopupFactory;
            _showPopupCommand = showPopupCommand;
            _lastRoundResultsPopupAnimationFactory = lastRoundResultsPopupAnimationFactory;
        }

        public async Task ExecuteAsync(
            IReadOnlyCollection<RewardModel> rewards,
            int cityId,
            bool isForfeit,
            IViewContext viewContext,
            CancellationToken token)
        {
            var popupOp = await _lastRoundSummaryPopupFactory.CreateAsync(cityId, isForfeit, rewards, token);
            // An empty result from the factory, for example when there are no reward items, is not
            // completed, so IsCancelled covers it as well.
            if (popupOp.IsCancelled)
            {
                return;
            }

            // The using block disposes the popup after ShowPopupAsync returns, including when it
            // ends through an exception or cancellation.
            using (var popup = popupOp.Result)
            {
                // This adds up the Amount of every Xp reward. For example, Xp rewards of 50 and 30
                // give 80, and the animation is created. With no Xp rewards the sum is 0 and no
                // animation is set.
                var xpRewardAmount = rewards.Where(r => r.Type == RewardType.Xp).Sum(r => r.Amount);
                var hasXpReward = xpRewardAmount > 0;
                if (hasXpReward)
                {
                    // LevelsProgressView was filled by the factory in CreateAsync, so the
                    // animation targets the same view the popup displays.
                    var xpProgressIncreaseAnimation = _lastRoundResultsPopupAnimationFactory.CreateIncreaseXpAnimation(
                        popup.LevelsProgressView,
                        xpRewardAmount);

                    popup.SetXpIncreaseAnimation(xpProgressIncreaseAnimation);
                }

                // M is the alias for Monosyne.Unit, the popup's result type. The popup produces no
                // meaningful value.
                await _showPopupCommand.ShowPopupAsync<M>(popup, viewContext, token, ShowingBehaviors.Default);
            }
        }
    }
}
