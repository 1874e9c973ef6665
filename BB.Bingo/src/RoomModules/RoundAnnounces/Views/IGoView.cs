using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.RoundAnnounces.Views
{
	/// <summary>
	/// The "go" announcement shown before the round starts.
	/// </summary>
	internal interface IGoView : IContentViewWithResult<Unit>
	{
	}
}
