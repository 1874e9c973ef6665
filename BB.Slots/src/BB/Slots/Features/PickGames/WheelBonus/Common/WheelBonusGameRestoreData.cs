/*
 * Pick game restore data, extended with the wheel frame model, used to resume a wheel bonus game.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.PickGames.WheelBonus.Common
{
	public class WheelBonusGameRestoreData : PickGameRestoreData, IWheelBonusGameData
	{
		public BonusWheelFrameModel Frame { get; set; }
	}
}
