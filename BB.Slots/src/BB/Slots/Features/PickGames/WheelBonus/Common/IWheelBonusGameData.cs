/*
 * Pick game data for wheel bonus games, adding the bonus wheel frame model to the shared data.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.PickGames.WheelBonus.Common
{
    public interface IWheelBonusGameData : IPickGameData
    {
        BonusWheelFrameModel Frame { get; }
    }
}
