/*
 * Turns the server's lightning DTO into the read-only models for the lightning feature. Its three
 * public methods each build one model from the same DTO: info, round, or mini-game. The private
 * static helpers walk the nested collections (modes to jackpots to increments, and reward batches
 * to rewards) and map each element in order. Numeric ids are cast straight to enums, and any
 * missing promo value becomes 0.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    internal class LightningDataConverter : ILightningDataConverter
    {
        /// <summary>
        /// The tooltip timeout is multiplied by 1000, so a DTO timeout of 5 reaches the model as
        /// 5000.
        /// </summary>
        public LightningInfoModel ToInfoModel(LightningDto dto) =>
            new LightningInfoModel(dto.skinName, new LightningJackpotWidgetTooltipModel(dto.tooltip.show, dto.tooltip.timeout * 1000), dto.widgetType);

        public LightningRoundModel ToRoundModel(LightningDto dto) =>
            new LightningRoundModel(ToModes(dto.modes));

        /// <summary>
        /// Reads every mini-game field, including initial, spins and total, so these collections
        /// must be non-null. The auto-spin time is scaled by 1000 in the same way as the tooltip
        /// timeout.
        /// </summary>
        public LightningMiniGameModel ToMiniGameModel(LightningDto dto) =>
            new LightningMiniGameModel(ToModes(dto.modes), ToInitialRewardsBathes(dto.initial), ToSpinRewards(dto.spins), ToTotalRewards(dto.total), dto.initialRespinsNumber, dto.respinsNumberAfterLock, dto.timeToAutoSpin * 1000, dto.showIncrementDynamicPromo);

        private static IReadOnlyList<LightningModeModel> ToModes(IReadOnlyCollection<LightningModeDto> modes) =>
            modes.Select(m => new LightningModeModel(m.modeId, ToJackpots(m.jackpots))).ToArray(modes.Count);

        /// <summary>
        /// The jackpot id and state are plain casts, so an unknown number becomes an undefined enum
        /// value and is not rejected. A null staticPromoValue is stored as 0.
        /// </summary>
        private static IReadOnlyList<LightningJackpotModel> ToJackpots(IReadOnlyCollection<LightningJackpotDto> jackpots) =>
            jackpots.Select(j => new LightningJackpotModel((LightningJackpotType)j.id, j.value, j.staticPromoValue ?? 0, (LightningJackpotState)j.state, ToJackpotIncrements(j.increments))).ToArray(jackpots.Count);
        
        /// <summary>
        /// Null static and dynamic promo values both become 0. For example, a DTO value of 7 with
        /// no promos gives (7, 0, 0).
        /// </summary>
        private static IReadOnlyList<LightningJackpotIncrementModel> ToJackpotIncrements(IReadOnlyCollection<LightningJackpotIncrementDto> jackpotIncrements) =>
            jackpotIncrements.Select(i => new LightningJackpotIncrementModel(i.bundleId, i.value, i.staticPromoValue ?? 0, i.dynamicPromoValue ?? 0)).ToArray(jackpotIncrements.Count);

        private static IReadOnlyList<LightningInitialRewardsBatchModel> ToInitialRewardsBathes(IReadOnlyCollection<LightningMiniGameRewardsDto[]> batches) =>
            batches.Select(b => new LightningInitialRewardsBatchModel(ToLightningRewards(b))).ToArray(batches.Count);

        /// <summary>
        /// Shared by the initial batches and the spin rewards. The inner reward DTO is converted by
        /// RewardDataConverter.ToModel.
        /// </summary>
        private static IReadOnlyList<LightningRewardModel> ToLightningRewards(IReadOnlyCollection<LightningMiniGameRewardsDto> initialRewards) =>
            initialRewards.Select(i => new LightningRewardModel(i.position, (LightningRewardType)i.rewardType, RewardDataConverter.ToModel(i.reward))).ToArray(initialRewards.Count);

        private static IReadOnlyList<LightningSpinRewardModel> ToSpinRewards(IReadOnlyCollection<LightningMiniGameSpinRewardsDto> spinRewards) =>
            spinRewards.Select(r => new LightningSpinRewardModel(r.reSpinNumber, ToLightningRewards(r.rewards))).ToArray(spinRewards.Count);

        private static IReadOnlyList<BB.Features.Models.Rewards.RewardModel> ToTotalRewards(IReadOnlyCollection<RewardDto> totalReward) =>
            totalReward.Select(r => RewardDataConverter.ToModel(r)).ToArray(totalReward.Count);
    }
}
