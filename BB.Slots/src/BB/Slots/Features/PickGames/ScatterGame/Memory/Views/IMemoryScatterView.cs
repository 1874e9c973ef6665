using BB.Slots.Features.PickGames.ScatterGame.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views
{
	/// <summary>
	/// The view of the memory pick game.
	/// </summary>
	internal interface IMemoryScatterView : IScatterPickGameView
	{
	}
}
