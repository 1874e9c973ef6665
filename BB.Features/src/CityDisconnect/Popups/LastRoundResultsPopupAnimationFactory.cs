/*
 * Builds the count-up animations for the last-round results popup from summed reward totals.
 * CreateRewardsAnimation looks up the popup component for each positive total, creates a matching
 * action and runs them all at once in a Parallel. The XP and room-point animations start from the
 * current level, experience and city progress read from GameSession.
 */
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.Communication;
using BB.Features.RoundResults;
using BB.Features.RoundResults.Actions;
using BB.Features.RoundResults.Model;
using BB.Features.RoundResults.View.Components;
using BB.Features.User.Inventory.Levels;
using BB.MonosyneExt.Actions;
using Monosyne.Actions;
using System.Collections.Generic;
using Monosyne.Utils;

namespace BB.Features.CityDisconnect.Popups
{
    public class LastRoundResultsPopupAnimationFactory : ILastRoundResultsPopupAnimationFactory
    {
        private readonly ILevelInfoRepository _levelInfoRepository;
        private readonly GameSession _gameSession;

        public LastRoundResultsPopupAnimationFactory(ILevelInfoRepository levelInfoRepository, GameSession gameSession)
        {
            _levelInfoRepository = levelInfoRepository;
            _gameSession = gameSession;
        }

        public AbstractAction CreateRewardsAnimation(ILastRoundResultsPopup popup, LastRoundResultsParameters parameters)
        {
            // A total of zero or less adds no action and skips the component lookup, so with no
            // positive totals the Parallel holds no actions.
            var actions = new List<AbstractAction>();

            if (parameters.CoinsSum > 0)
            {
                var coinsComponent = popup.GetComponent<ICoinsRoundResultViewComponent>();
                // Coins, credits and power-ups all use the same plain label count-up.
                actions.Add(CreateIncreaseCurrencyAnimation(coinsComponent, parameters.CoinsSum));
            }

            if (parameters.CreditsSum > 0)
            {
                var creditsComponent = popup.GetComponent<ICreditsRoundResultViewComponent>();
                actions.Add(CreateIncreaseCurrencyAnimation(creditsComponent, parameters.CreditsSum));
            }

            if (parameters.PowerupsSum > 0)
            {
                var powerUpComponent = popup.GetComponent<IPowerUpRoundResultViewComponent>();
                actions.Add(CreateIncreaseCurrencyAnimation(powerUpComponent, parameters.PowerupsSum));
            }

            if (parameters.XpSum > 0)
            {
                var xpComponent = popup.GetComponent<ILevelProgressRoundResultViewComponent>();
                actions.Add(CreateIncreaseXpAnimation(xpComponent, parameters.XpSum));
            }

            if (parameters.RoomPointsSum > 0)
            {
                var roomPointsComponent = popup.GetComponent<IRoomPointsViewComponent>();
                // Room points also need the city id so the animation can start from that city's
                // stored progress.
                actions.Add(CreateIncreaseRoomPointsAnimation(roomPointsComponent, parameters.RoomPointsSum, parameters.CityId));
            }

            return new Parallel(actions);
        }

        public AbstractAction CreateIncreaseXpAnimation(ILevelProgressRoundResultViewComponent component, long amount)
        {
            // The session's current level and experience are the point the level progress bar
            // animates from.
            var roundResult = new RoundResultViewInfo
            {
                UserLevel = _gameSession.UserInventory.LevelInfo.Level,
                UserXp = _gameSession.UserInventory.Experience
            };

            var xpProgress = new XpProgressInfo(amount, false);

            return new IncreaseLevelProgressAction(xpProgress, roundResult, component, _levelInfoRepository);
        }

        /// <summary>
        /// Counts the component's reward label up from 0 to the amount linearly, over a duration
        /// that RoundResultComponentsUtils derives from the amount.
        /// </summary>
        private static AbstractAction CreateIncreaseCurrencyAnimation(IRewardRoundResultViewComponent component, long amount)
        {
            var textNode = component.RewardTextNode;
            var duration = RoundResultComponentsUtils.CalculateActionDuration(amount);
            return new AnimateTextLabelLongValueAction(textNode, 0, amount, duration, MathHelper.LinearLongInterpolationDelegate);
        }

        /// <summary>
        /// When the city has no entry in CityLevels, TryGetValue leaves oldProgress at its type's
        /// default, and the animation starts from that.
        /// </summary>
        private AbstractAction CreateIncreaseRoomPointsAnimation(IRoomPointsViewComponent component, long amount, int cityId)
        {
            _gameSession.CityLevels.TryGetValue(cityId, out var oldProgress);
            return new IncreaseRoomPointsAction(amount, oldProgress, component);
        }
    }
}
