/*
 * Entry point that turns a raw mini-game frame into a PickGameModel, using a new internal
 * converter for each call.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.Converters
{
    internal class LuckyLadyModelConverter : IPickGameModelConverter<MiniGameFrameModel>
    {
        public PickGameModel Convert(MiniGameFrameModel rawModel, bool isRestored)
        {
            return new LuckyLadyInternalConverter(rawModel, isRestored).Convert();
        }
    }
}
