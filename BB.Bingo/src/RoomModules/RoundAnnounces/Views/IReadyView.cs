using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.RoundAnnounces.Views
{
	/// <summary>
	/// The "ready" announcement shown before the round starts.
	/// </summary>
	internal interface IReadyView : IContentViewWithResult<Unit>
	{
	}
}
