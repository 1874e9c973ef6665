/*
 * Pick game start data, extended with the wheel frame model, used to begin a wheel bonus game.
 */
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common;

namespace BB.Slots.Features.PickGames.WheelBonus.Common
{
	public class WheelBonusGameStartData : PickGameStartData, IWheelBonusGameData
	{
		public BonusWheelFrameModel Frame { get; set; }	
	}
}
