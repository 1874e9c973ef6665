/*
 * Shared helpers for the frame converters. CreateFrameModel creates any FrameModel subtype and
 * fills the identity fields that every frame has. ConvertScatterStage turns a scatter stage and
 * its jagged field grid into models, calling ConvertScatterField once per cell through
 * ArrayUtils.ConvertArray.
 */
using BB.Features.Rewards.Converters;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class FrameConverterUtils
    {
        /// <summary>
        /// Specific converters call this first and then set their own fields on the returned
        /// instance; id, apparatus and name map to FrameId, ApparatusId and Name.
        /// </summary>
        public static TFrame CreateFrameModel<TFrame>(FrameDto dto) where TFrame: FrameModel, new()
        {
            var result = new TFrame();
            result.FrameId = dto.id;
            result.ApparatusId = dto.apparatus;
            result.Name = dto.name;

            return result;
        }

        /// <summary>
        /// completed is copied as received; a null fields grid becomes zero rows, and every other
        /// row keeps its own length.
        /// </summary>
        public static ScatterStageModel ConvertScatterStage(ScatterDataStageDto dto)
        {
            return new ScatterStageModel()
            {
                StageId = dto.currentStageId,
                OrderId = dto.stageOrderId,
                IsCompleted = dto.completed,
                EntriesCount = dto.entriesCount,
                PicksCount = dto.numberOfPicks,
                Weight = dto.weight,
                RandomFieldKeys = dto.randFieldKeys,
                Order = dto.order,
                Fields = dto.fields != null ? dto.fields.ConvertArray(i => ConvertScatterField(i)) : new ScatterFieldModel[0][]
            };
        }

        /// <summary>
        /// Any nonzero uncovered value counts as true, and null rewards become an empty array.
        /// </summary>
        public static ScatterFieldModel ConvertScatterField(ScatterDataFieldDto dto)
        {
            return new ScatterFieldModel()
            {
                FieldId = dto.stageFieldId,
                Action = dto.actionId,
                IsUncovered = dto.uncovered != 0,
                Rewards = dto.rewards != null ? dto.rewards.ConvertArray(r => r.ToModel()) : Array<BB.Features.Models.Rewards.RewardModel>.Empty,
            };
        }
    }
}
