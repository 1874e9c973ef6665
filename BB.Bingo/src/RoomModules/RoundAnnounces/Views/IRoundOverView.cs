using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.RoundAnnounces.Views
{
	/// <summary>
	/// The "round over" announcement shown when the round ends.
	/// </summary>
	internal interface IRoundOverView : IContentViewWithResult<Unit>
	{
	}
}
