/*
 * Converts a raw scatter frame into a pick game model. Each call creates a new internal converter,
 * so no conversion state carries over between calls.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Models.Converters
{
    internal class ZalnoRiaCoveModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {

        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored)
        {
            return new ZalnoRiaCoveModelInternalConverter(rawModel, isRestored).Convert();
        }
    }
}
