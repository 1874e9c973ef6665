/*
 * Builds the view shown for a dice-board reward, choosing one of four sources in a fixed order.
 * CreateAsync first hands rewards carrying a StyleUi option to the general reward view factory.
 * Next it loads a themed remote resource for reward types listed in _rewardsPathsMap, then loads
 * the themed board power-up view for listed power-ups and tags it with a type string. Anything
 * else falls back to the minigame views factory. The theme comes from the shared data facade:
 * reward paths are resolved once, when the factory is built, while the power-up path is resolved
 * on every call.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Assets;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Utils;

namespace BB.Features.Dice.Common.Factories
{
    internal class DiceBoardRewardViewFactory : IDiceBoardRewardViewFactory
    {
        private readonly IDiceMinigameDataFacade _context;
        private readonly IDiceMinigameViewsFactory _diceMinigameViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDiceBoardRewardsPathResolver _diceBoardRewardsPathResolver;
        /// <summary>
        /// Filled in the constructor from the theme name at that moment, so later changes to
        /// ThemeName do not reach these six paths.
        /// </summary>
        private readonly Dictionary<RewardType, string> _rewardsPathsMap;
        /// <summary>
        /// Maps a power-up to the string passed to the board power-up view's SetType; for example
        /// DoubleDaub becomes "double_daub" and MoneySquare becomes "coins". Power-ups not listed
        /// here get the generic fallback view.
        /// </summary>
        private readonly Dictionary<PowerUpType, string> _powerUpsPathsMap = new Dictionary<PowerUpType, string>
        {
            { PowerUpType.SingleDaub, "single_daub" },
            { PowerUpType.DoubleDaub, "double_daub" },
            { PowerUpType.MoneySquare, "coins" },
            { PowerUpType.InstantWin, "instant_win" },
            { PowerUpType.TreasureSquare, "treasure" },
            { PowerUpType.DoubleXp, "double_xp" },
            { PowerUpType.SuperCharger, "super_charger" },
            { PowerUpType.TripleDaub, "triple_daub" },
            { PowerUpType.WildDaub, "wild_daub" }
        };

        public DiceBoardRewardViewFactory(
            IDiceMinigameDataFacade context,
            IDiceMinigameViewsFactory diceMinigameViewsFactory,
            IRewardViewFactory rewardViewFactory,
            ICreateResourceCommand createResourceCommand,
            IDiceBoardRewardsPathResolver diceBoardRewardsPathResolver)
        {
            _context = context;
            _diceMinigameViewsFactory = diceMinigameViewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _createResourceCommand = createResourceCommand;
            _diceBoardRewardsPathResolver = diceBoardRewardsPathResolver;
            // A collection initializer calls Add, so listing the same RewardType twice would throw
            // when the factory is constructed.
            _rewardsPathsMap = new Dictionary<RewardType, string>
            {
                { RewardType.Coins, diceBoardRewardsPathResolver.ResolveBoardCoinsViewPath(context.ThemeName) },
                { RewardType.Credits, diceBoardRewardsPathResolver.ResolveBoardCreditsViewPath(context.ThemeName) },
                { RewardType.BoostDaubAlert, diceBoardRewardsPathResolver.ResolveBoardDaubAlertBoosterViewPath(context.ThemeName) },
                { RewardType.BoostDoubleXp, diceBoardRewardsPathResolver.ResolveBoardDoubleXpBoosterViewPath(context.ThemeName) },
                { RewardType.DicePoints, diceBoardRewardsPathResolver.ResolveBoardDicePointsViewPath(context.ThemeName) },
                { RewardType.DoubleDiceBoost, diceBoardRewardsPathResolver.ResolveBoardDoubleDiceBoostViewPath(context.ThemeName) }
            };
        }
        

        public Task<IOperationResult<IContentView>> CreateAsync(RewardModel reward, CancellationToken token)
        {
            // A custom style wins over every other rule, even for types that have a board path or
            // are power-ups.
            if (reward.Options?.StyleUi != null)
            {
                return _rewardViewFactory.CreateAsync(reward, token).AsInterfaceAsync<IContentView>();
            }

            if (_rewardsPathsMap.TryGetValue(reward.Type, out string path))
            {
                return _createResourceCommand
                    .ExecuteAsync<RemoteResourceContentView>(path, DownloadSettings.Default, token)
                    .AsInterfaceAsync<RemoteResourceContentView>()
                    .AsCovariantAsync<IContentView, RemoteResourceContentView>();
            }

            if (reward.Type == RewardType.Powerups)
            {
                // For power-up rewards, ItemId is read as the PowerUpType enum value.
                var type = (PowerUpType) reward.ItemId;

                // An ItemId with no entry, including a value outside the enum, skips to the
                // fallback below instead of failing.
                if (_powerUpsPathsMap.ContainsKey(type))
                {
                    return CreatePowerUpViewAsync(_powerUpsPathsMap[type], token);
                }
            }

            // Reached for types absent from the reward map and for power-ups absent from the
            // power-up map; this path reads the theme name at call time.
            return _diceMinigameViewsFactory.CreateRewardWithBackgroundViewAsync(reward, _context.ThemeName, token);
        }

        private async Task<IOperationResult<IContentView>> CreatePowerUpViewAsync(string powerUpType,
            CancellationToken token)
        {
            OperationResult<IBoardPowerUpView> powerUpView = await _createResourceCommand.ExecuteAsync<IBoardPowerUpView>(
                _diceBoardRewardsPathResolver.ResolveBoardPowerUpViewPath(_context.ThemeName),
                DownloadSettings.Default,
                token);

            // Only a completed load has a view to tag; any other result is returned unchanged, so
            // the caller sees it without SetType being called.
            if (powerUpView.IsCompleted)
            {
                powerUpView.Result.SetType(powerUpType);
            }

            return powerUpView;
        }
    }
}
