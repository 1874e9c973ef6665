using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Common.Views
{
	/// <summary>
	/// The view of a scatter pick game.
	/// </summary>
	internal interface IScatterPickGameView : IPickGameView
	{
	}
}
