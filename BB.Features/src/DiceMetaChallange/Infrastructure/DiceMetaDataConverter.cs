/*
 * Maps the dice meta server responses to client models. ConvertGetDataResponseToModel turns the
 * data response into a DiceMetaModel with its minigame part. ConvertThrownDiceResponseToModel
 * turns a throw result into pin steps, item progress, rolled dice and rewards. Both hand nested
 * pieces to the private helpers, and every reward DTO goes through RewardDataConverter.ToModel.
 * The class is static and holds no state.
 */
using System.Linq;
using BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta;
using BB.Features.DiceMetaChallange.Infrastructure.Communication;
using BB.Features.DiceMetaChallange.Infrastructure.Dtos;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal static class DiceMetaDataConverter
    {
        public static DiceMetaModel ConvertGetDataResponseToModel(
            GetDiceMetaDataResponse response)
        {
            // A missing dice_meta gives a model with a null minigame that still carries the
            // maintenance flag.
            var metaModel = response.dice_meta != null
                ? ConvertMinigameDtoToModel(response.dice_meta)
                : null;
            return new DiceMetaModel(response.is_maintenance, metaModel);
        }

        public static ThrownDiceResultModel ConvertThrownDiceResponseToModel(
            GetThrownDiceResultResponse response)
        {
            // During maintenance only the flag is carried, and steps, progress and rewards are not
            // read.
            if (response.is_maintenance)
            {
                return new ThrownDiceResultModel(response.is_maintenance);
            }

            var steps = response.steps.Select(ConvertToPinStepModel).ToArray(response.steps.Length);
            var itemsProgress = ConvertToDiceMetaItemsProgressModel(response.itemsProgress);
            var rolledDices = response.dices;
            // The ?. short-circuits the whole chain, so a missing reward array gives null rather
            // than an empty array. The count passed to ToArray is the source length.
            var bonusRewards = response.processedTierRewards?.Select(r => RewardDataConverter.ToModel(r))
                .ToArray(response.processedTierRewards.Length);
            var rewards = response.processedRewards?.Select(r => RewardDataConverter.ToModel(r))
                .ToArray(response.processedRewards.Length);

            return new ThrownDiceResultModel(itemsProgress, rolledDices, steps, bonusRewards, rewards,
                response.tierChanged, response.is_dice_no);
        }

        private static DiceMetaMinigameModel ConvertMinigameDtoToModel(DiceMetaMinigameDto dto)
        {
            var model = new DiceMetaMinigameModel(dto.tilesCount, dto.initialProgress, dto.timer,
                ConvertToTierProgressModel(dto.tiersProgress),
                ConvertToDiceMetaItemsProgressModel(dto.itemsProgress));
            model.Tiles.AddRange(dto.tiles.Select(ConvertToDiceTileModel));

            // Starts as an empty array when tiersRewards is null, so TierRewards is never null.
            // When rewards are present it is replaced by one RewardModel array per tier, e.g. 3
            // tiers of 2 rewards give a 3-by-2 jagged array.
            model.TierRewards = new RewardModel[dto.tiersRewards?.Length ?? 0][];
            if (dto.tiersRewards != null)
            {
                model.TierRewards =
                    dto.tiersRewards.Select(tier => tier.Select(reward => RewardDataConverter.ToModel(reward))
                        .ToArray(tier.Length)).ToArray(dto.tiersRewards.Length);
            }
            
            // Same null handling as TierRewards, for the rewards shown on the mission bar.
            model.TiersRewardsForMissionBar = new RewardModel[dto.tiersRewardsForMissionBar?.Length ?? 0][];
            if (dto.tiersRewardsForMissionBar != null)
            {
                model.TiersRewardsForMissionBar =
                    dto.tiersRewardsForMissionBar.Select(tier => tier.Select(reward => RewardDataConverter.ToModel(reward))
                        .ToArray(tier.Length)).ToArray(dto.tiersRewardsForMissionBar.Length);
            }

            return model;
        }

        private static Minigame.Infrastructure.Models.DiceTileModel ConvertToDiceTileModel(DiceTileDto dto)
        {
            // Only the first reward of a tile is kept, and a tile with an empty reward list gets a
            // null reward.
            var firstReward = dto.rewards.FirstOrDefault();
            RewardModel reward = firstReward != null ? RewardDataConverter.ToModel(firstReward) : null;
            // The numeric action type is cast straight to the enum, so server values must match
            // the enum values.
            return new Minigame.Infrastructure.Models.DiceTileModel((Minigame.Infrastructure.Models.DiceActionType) dto.actionType,
                dto.tileIndex, dto.paramValue, dto.oldParamValue, reward);
        }

        private static TiersProgressModel ConvertToTierProgressModel(TiersProgressDto dto)
        {
            var rewards = dto.rewards.Select(r => RewardDataConverter.ToModel(r)).ToArray(dto.rewards.Length);
            
            return new TiersProgressModel(dto.currentTierNumber, dto.maxTierNumber, dto.max, dto.value, rewards);
        }

        private static PinStepModel ConvertToPinStepModel(DiceMetaPinStepDto dto)
        {
            // As with tiles, a step keeps at most its first reward.
            var firstReward = dto.rewards.FirstOrDefault();
            RewardModel reward = firstReward != null ? RewardDataConverter.ToModel(firstReward) : null;
            return new PinStepModel(dto.tileIndex, reward);
        }

        private static DiceMetaItemsProgressModel ConvertToDiceMetaItemsProgressModel(
            DiceMetaItemsProgressDto dto)
        {
            return new DiceMetaItemsProgressModel(dto.value, dto.max, dto.dice);
        }
    }
}
