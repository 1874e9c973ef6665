/*
 * Extension methods that turn hammer server DTOs into the feature's models: init info, minigame
 * summary with its ladder levels, and per-round progress bar and card item data. Reward DTOs are
 * mapped with their own ToModel and put into arrays sized from the source length. ToRoundModel
 * reads from whichever of init or summary is present and takes its progress bar and card items
 * from there.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    public static class HammerDataConverter
    {
        /// <summary>
        /// Event id that picks the minigame's reward out of minigame_rewards.
        /// </summary>
        private const int MinigameEventId = 153;

        public static HammerInfoModel ToInfoModel(this HammerInitDto dto)
        {
            return new HammerInfoModel(
                dto.skinName,
                dto.isHiddenMode, 
                dto.dragonFlameSize,
                dto.dragonFlameSizePromo, 
                dto.dragonSize,
                dto.regularItemValue,
                dto.progressBarMinFlameValue);
        }

        public static HammerMinigameModel ToMinigameModel(this HammerSummaryDto dto)
        {
            // A summary with a null or empty ladder produces no minigame model, and callers get
            // null.
            if (dto.ladder.IsNullOrEmpty())
            {
                return null;
            }
            
            var timeLimit = dto.timeLimit;
            var flamesCount = dto.flamesCount;
            var stepWon = dto.stepWon;
            var ladder = dto.ladder.Select(level => level.ToHammerLadderLevelModel()).ToArray(dto.ladder.Length);
            // The first reward whose event_id equals MinigameEventId is used; when none matches,
            // the model gets a null reward.
            var minigameReward = dto.minigame_rewards.FirstOrDefault(s => (int)s.event_id == MinigameEventId)?.ToModel();
            
            return new HammerMinigameModel(
                timeLimit,
                flamesCount,
                stepWon,
                ladder,
                minigameReward);
        }

        public static HammerMinigameLadderLevelModel ToHammerLadderLevelModel(this HammerLadderLevelDto dto)
        {
            var level = dto.level;
            var isPromo = dto.isPromo;
            var showSurpriseBox = dto.showSurpriseBox;
            var magicDustAvailable = dto.magicDustAvailable;
            // specialBoxRewards and rewards.current must be non-null here, but rewards.old may be
            // null and then stays null in the model.
            var specialBoxRewards = dto.specialBoxRewards
                .Select(reward => reward.ToModel())
                .ToArray(dto.specialBoxRewards.Length);
            var currentRewards = dto.rewards.current
                .Select(reward => reward.ToModel())
                .ToArray(dto.rewards.current.Length);
            var oldRewards = dto.rewards.old
                ?.Select(reward => reward.ToModel())
                .ToArray(dto.rewards.old.Length);

            return new HammerMinigameLadderLevelModel(
                level,
                isPromo,
                showSurpriseBox,
                magicDustAvailable,
                specialBoxRewards,
                currentRewards,
                oldRewards);
        }

        public static HammerRoundModel ToRoundModel(this HammerRootDto rootDto, HammerRoundModel oldModel)
        {
            // Init data is used when present; otherwise the summary is read through its
            // HammerBaseDto base.
            var baseModel = (rootDto.init ?? (HammerBaseDto)rootDto.summary);
            
            var progressBarModel = baseModel.ToProgressBarModel();
            var cardItemsData = baseModel.itemsOnCards;
            var progressBarAvailability = baseModel.specialProgressBarAvailability.ToProgressBarAvailability();

            var cardItemsModels = cardItemsData
                .ToRoundItemsModels()
                .ToArray();
            
            // oldModel supplies the progress bar only when the new one is null.
            return new HammerRoundModel(progressBarModel ?? oldModel.ProgressBarModel, cardItemsModels, progressBarAvailability);
        }

        private static HammerProgressBarModel ToProgressBarModel(this HammerBaseDto dto)
        {
            var rewards = dto.progressBarRewards.current;
            return new HammerProgressBarModel(
                dto.progressBarSize,
                dto.progressBarValue,
                rewards.SelectArray(r => r.ToModel()));
        }

        /// <summary>
        /// Maps each mode_index to whether its special reward is available; a repeated mode_index
        /// makes Dictionary.Add throw.
        /// </summary>
        private static Dictionary<int, bool> ToProgressBarAvailability(this HammerProgresBarAvailabilityDto[] dtos)
        {
            var dict = new Dictionary<int, bool>();
            foreach (var dto in dtos)
            {
                dict.Add(dto.mode_index, dto.special_reward_available);
            }

            return dict;
        }
    }
}
