/*
 * Pick game data for mini games, adding the mini game frame model to the shared data.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.PickGames.MiniGame.Common
{
    public interface IMiniPickGameData : IPickGameData
    {
        MiniGameFrameModel Frame { get; }
    }
}
