//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class ScatterGameFrameConverter
    {
        /// <summary>
        /// Fills the base model from FrameConverterUtils.CreateFrameModel, then adds the scatter
        /// game state and the rewards, each reward converted with RewardDataConverter.ToModel.
        /// </summary>
        public static ScatterGameFrameModel ToModel(this ScatterGameFrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<ScatterGameFrameModel>(dto);
            // ScatterState stays null when the DTO carries no scatter state, so readers of the
            // model must check it.
            model.ScatterState = ConvertScatterState(dto.scatterState);
            // Rewards go through ArrayUtils.ConvertArray, and a null list becomes
            // Array<RewardModel>.Empty.
            model.Rewards = dto.rewards != null
                ? ArrayUtils.ConvertArray<RewardDto, RewardModel>(dto.rewards, r => RewardDataConverter.ToModel(r))
                : Array<RewardModel>.Empty;
            
            return model;
        }

        private static ScatterStateModel ConvertScatterState(ScatterStateDto dto)
        {
            // A missing scatter state maps to null rather than to an empty model.
            if (dto == null) return null;
            
            // Scalar fields are copied, some under new names: cheatsEnabled becomes
            // AreCheatsEnabled, lines becomes LinesCount and currentPickGameStage becomes
            // CurrentStage. A missing completionReward stays null, while missing unclaimed or
            // uncovered pick game items become empty arrays. Stages and fields are converted by
            // FrameConverterUtils, and Counters is assigned without conversion.
            return new ScatterStateModel
            {
                IsCompleted = dto.isCompleted,
                AreCheatsEnabled = dto.cheatsEnabled,
                Bet = dto.bet,
                CompletionsCount = dto.completionCount,
                CurrentStage = dto.currentPickGameStage,
                LinesCount = dto.lines,
                PersistenceCount = dto.scatterPersistenceCount,
                PickGameTypeId = dto.pickGameTypeId,
                BonusGameIndex = dto.bonusGameIndex,
                TotalBet = dto.totalBet,
                CompletionReward = (dto.completionReward!=null) ? RewardDataConverter.ToModel(dto.completionReward) : null,
                UnclaimedStages = dto.unclaimedPickGameItems != null
                    ? ArrayUtils.ConvertArray<ScatterDataStageDto, ScatterStageModel>(dto.unclaimedPickGameItems, i => FrameConverterUtils.ConvertScatterStage(i))
                    : Array<ScatterStageModel>.Empty,
                UncoveredItems = dto.uncoveredPickGameItems != null
                    ? ArrayUtils.ConvertArray<ScatterDataFieldDto, ScatterFieldModel>(dto.uncoveredPickGameItems, i => FrameConverterUtils.ConvertScatterField(i))
                    : Array<ScatterFieldModel>.Empty,
                Counters = dto.counters,
            };
        }
    }
}
