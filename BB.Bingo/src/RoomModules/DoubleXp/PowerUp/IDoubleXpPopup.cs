using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.DoubleXp.PowerUp
{
	/// <summary>
	/// The double XP power-up announcement; it closes itself once its animation played.
	/// </summary>
	internal interface IDoubleXpPopup : IContentViewWithResult<Unit>
	{
	}
}
