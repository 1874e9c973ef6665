/*
 * Converts scattered symbol data into its model, copying the coins won and each cell's group and
 * order ids.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class ScatteredSymbolsConverter
    {
        public static ScatteredSymbolsModel ToModel(this ScatteredSymbolsDto dto)
        {
            // Returns null for a null DTO, which lets SpinFrameConverter call this extension on
            // dto.scatteredSymbols without checking it first.
            if (dto == null) return null;

            var model = new ScatteredSymbolsModel
            {
                CoinsWon = dto.coinsWon,
            };

            // Null cells give Array<ScatteredSymbolCellModel>.Empty.
            if (dto.cells != null)
            {
                model.Cells = dto.cells.Select(c => new ScatteredSymbolCellModel
                {
                    CellGroupId = c.cellGroupId,
                    CellOrderId = c.cellOrderId
                }).ToArray();
            }
            else
            {
                model.Cells = Array<ScatteredSymbolCellModel>.Empty;
            }

            return model;
        }
    }
}
