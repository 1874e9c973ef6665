/*
 * Maps a spin payline DTO to its model.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class SpinPaylineConverter
    {
        public static SpinPaylineModel ToModel(this SpinFrameDataPaylineDto dto)
        {
            // When animatedIds is null, every step is shown as cell ids 1 through steps: steps 3
            // gives [1, 2, 3] and steps 0 gives an empty array.
            return new SpinPaylineModel
            {
                PaylineId = dto.id,
                Steps = dto.steps,
                CoinsWon = dto.coinsWon,
                ShowPaylineCellIds = dto.animatedIds ?? Enumerable.Range(1, dto.steps).ToArray(),
            };
        }
    }
}
