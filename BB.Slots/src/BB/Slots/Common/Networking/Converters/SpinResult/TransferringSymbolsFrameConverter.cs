/*
 * Converts a transferring symbols frame into a list of reels. Each reel holds its source cell
 * group and cells that describe moving a symbol from one row and symbol id to a target cell group,
 * row and symbol id. The frame method maps reels through ConvertReel, which maps cells through
 * ConvertCell.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class TransferringSymbolsFrameConverter
    {
        public static TransferringSymbolsFrameModel ToModel(this TransferringSymbolsFrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<TransferringSymbolsFrameModel>(dto);
            // Requires a non-null reels collection; its keys are dropped, and reels appear in the
            // order its Values enumerate.
            model.Reels = dto.reels.Values.Select(ConvertReel).ToArray();
            return model;
        }

        /// <summary>
        /// Requires non-null data on each reel.
        /// </summary>
        private static TransferringSymbolsReelModel ConvertReel(TransferringSymbolsReelDto dto)
        {
            return new TransferringSymbolsReelModel
            {
                FromCellGroupId = dto.fromCellGroupId,
                Cells = dto.data.Select(ConvertCell).ToArray(),
            };
        }

        private static TransferringSymbolsCellModel ConvertCell(TransferringSymbolsCellDto dto)
        {
            return new TransferringSymbolsCellModel
            {
                FromRow = dto.fromRow,
                FromSymbolId = dto.fromSymbolId,
                ToCellGroupId = dto.toCellGroupId,
                ToRow = dto.toRow,
                ToSymbolId = dto.toSymbolId,
            };
        }
    }
}
