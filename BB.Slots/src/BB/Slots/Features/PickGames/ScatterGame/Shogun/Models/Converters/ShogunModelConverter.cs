/*
 * Entry point for converting Shogun scatter frames: each call builds a fresh
 * ShogunInternalConverter for the given frame and restore flag, and returns its result.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.Shogun.Models.Converters
{
    internal class ShogunModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {
        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored) => 
            new ShogunInternalConverter(rawModel, isRestored).Convert();
    }
}
