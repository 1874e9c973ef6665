/*
 * Builds the large view for one reward. CreateAsync first tries a dedicated remote asset chosen by
 * reward type from RewardsPathsMap. For power-ups it then switches the asset's "powerups"
 * component to the state that PowerUpsStatesMap gives for the power-up type. If the reward has a
 * StyleUi, its type has no mapped asset, or the asset load does not complete, the reward goes to
 * the generic IRewardViewFactory on a background thread instead. Both lookup tables are static and
 * shared by every instance.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Views;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.Rewards
{
    public class BigSizeRewardViewFactory : IBigSizeRewardViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRewardViewFactory _rewardViewFactory;

        public BigSizeRewardViewFactory(ICreateResourceCommand createResourceCommand, IRewardViewFactory rewardViewFactory)
        {
            _createResourceCommand = createResourceCommand;
            _rewardViewFactory = rewardViewFactory;
        }

        /// <summary>
        /// The dedicated asset is used only when both conditions hold, so a reward with any StyleUi
        /// set always takes the generic path, even when its type is in the map. Any result that is
        /// not completed, including one cancelled by the token, falls through to the generic path
        /// with the same token.
        /// </summary>
        public async Task<OperationResult<IContentView>> CreateAsync(RewardModel reward, CancellationToken cancellationToken)
        {
            var type = reward.Type;
            if (reward.Options.StyleUi == null && RewardsPathsMap.TryGetValue(type, out var path))
            {
                var resourceResult = await _createResourceCommand.ExecuteAsync<IRewardItemContentView>(path, DownloadSettings.Default, cancellationToken);
                if (resourceResult.IsCompleted)
                {
                    var rewardView = resourceResult.Result;

                    // For power-up rewards ItemId carries the power-up type, so it is cast to
                    // PowerUpType to pick the visual state.
                    if (type == RewardType.Powerups)
                    {
                        SetPowerUpRewardType(rewardView, (PowerUpType)reward.ItemId);
                    }

                    return new OperationResult<IContentView>(rewardView);
                }
            }

            return await CreateDefaultRewardViewAsync(reward, cancellationToken);
        }

        /// <summary>
        /// A power-up type missing from PowerUpsStatesMap leaves the asset in whatever state it
        /// loaded with.
        /// </summary>
        private static void SetPowerUpRewardType(IContentView rewardView, PowerUpType powerUpType)
        {
            if (PowerUpsStatesMap.TryGetValue(powerUpType, out var state))
            {
                rewardView.Content.FindById<IControlComponentHolder>("powerups").ToState(state);
            }
        }

        /// <summary>
        /// The generic factory's Create runs through AsyncOps.TryOnBackgroundThread, and its result
        /// is returned as is unless cancellation arrived after the view was built.
        /// </summary>
        private async Task<OperationResult<IContentView>> CreateDefaultRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            var result = await AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(reward), token);
            // A view finished after the token was cancelled is disposed here, so the caller gets
            // an empty result and never has to dispose a view it no longer wants.
            if (result.IsCompleted && token.IsCancellationRequested)
            {
                result.Result.Dispose();
                return new OperationResult<IContentView>();
            }          

            return result;
        }

        /// <summary>
        /// Maps a reward type to the asset path of its large view. TournamentEntry and
        /// TournamentPurchaseEntry share one asset.
        /// </summary>
        private static readonly Dictionary<RewardType, string> RewardsPathsMap= new Dictionary<RewardType, string>
        {
            {RewardType.UnlockCity, "external/features/elements/rewards/access.object"},
            {RewardType.Coins, "external/features/elements/rewards/coins.object"},
            {RewardType.Credits, "external/features/elements/rewards/credits.object"},
            {RewardType.Subscription, "external/features/elements/rewards/elite.object"},
            {RewardType.BingoRound, "external/features/elements/rewards/free_round.object"},
            {RewardType.Xp, "external/features/elements/rewards/morexp.object"},
            {RewardType.TournamentEntry, "external/features/elements/rewards/tournament.object"},
            {RewardType.TournamentPurchaseEntry, "external/features/elements/rewards/tournament.object"},
            {RewardType.BigWheel, "external/features/elements/rewards/wheel.object"},
            {RewardType.DailyBonusSpinPurchased, "external/features/elements/rewards/daily_wheel_gold.object"},
            {RewardType.BoostDaubAlert, "external/features/elements/rewards/boost_alert.object" },
            {RewardType.BoostDoubleXp, "external/features/elements/rewards/boost_double.object" },
            {RewardType.BoostEliteConsumable, "external/features/elements/rewards/boost_elete.object" },
            {RewardType.Powerups, "external/features/elements/rewards/powerups.object"},
            {RewardType.RewardContainer, "external/features/elements/rewards/mystery_chest.object"},
        };

        /// <summary>
        /// Maps a power-up type to the state name applied to the "powerups" component of the
        /// power-up asset.
        /// </summary>
        private static readonly Dictionary<PowerUpType, string> PowerUpsStatesMap = new Dictionary<PowerUpType, string>
        {
            {PowerUpType.SingleDaub, "single_daub"},
            {PowerUpType.DoubleDaub, "double_daub"},
            {PowerUpType.MoneySquare, "coins"},
            {PowerUpType.InstantWin, "instant_win"},
            {PowerUpType.TreasureSquare, "treasure"},
            {PowerUpType.DoubleXp, "double_xp"},
            {PowerUpType.DoubleWinnings, "double_winnings"},
            {PowerUpType.SuperCharger, "super_charger"},
            {PowerUpType.TripleDaub, "triple_daub"},
            {PowerUpType.CardShuffle, "card_shuffle"},
            {PowerUpType.ScatterDaub, "scatter_daub"},
            {PowerUpType.WildDaub, "wild_daub"},
            {PowerUpType.Pirate, "pirate"},
            {PowerUpType.Lightning, "lightning_bonus"}
        };
    }
}
