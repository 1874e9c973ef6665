/*
 * Exposes PenguinPartyInternalConverter through IPickGameModelConverter. It creates a fresh
 * converter on each call, so no state carries over between conversions.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinParty.Models.Converters
{
    internal class PenguinPartyModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {
        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored)
        {
            return new PenguinPartyInternalConverter(rawModel, isRestored).Convert();
        }
    }
}
