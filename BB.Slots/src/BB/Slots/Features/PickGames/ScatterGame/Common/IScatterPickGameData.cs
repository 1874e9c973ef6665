/*
 * Pick game data for scatter games, adding the scatter game type and the scatter frame model that
 * scatter converters take as input.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.PickGames.ScatterGame.Common
{
    public interface IScatterPickGameData : IPickGameData
    {
        ScatterGameType Type { get; }
        ScatterGameFrameModel Frame { get; }
    }
}
