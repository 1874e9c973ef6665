/*
 * Converts a reel swap frame DTO by copying each reel's id and cell group id into a ReelSwapModel,
 * on top of the base model from FrameConverterUtils.CreateFrameModel.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class ReelSwapFrameConverter
    {
        public static ReelSwapFrameModel ToModel(this ReelSwapFrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<ReelSwapFrameModel>(dto);
            // CellGroupShift is not set here, and a null reels list yields
            // Array<ReelSwapModel>.Empty.
            model.Reels = dto.reels != null
                ? dto.reels.Select(r => new ReelSwapModel
                {
                    ReelId = r.reelId,
                    CellGroupId = r.cellGroupId,
                }).ToArray()
                : Array<ReelSwapModel>.Empty;

            return model;
        }
    }
}
