using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.DoublePayout.PowerUp
{
	/// <summary>
	/// The double payout power-up announcement; it closes itself once its animation played.
	/// </summary>
	internal interface IDoublePayoutPopup : IContentViewWithResult<Unit>
	{
	}
}
