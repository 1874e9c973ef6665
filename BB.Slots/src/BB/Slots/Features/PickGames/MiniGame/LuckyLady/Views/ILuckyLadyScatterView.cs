using BB.Slots.Features.PickGames.ScatterGame.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views
{
	/// <summary>
	/// The view of the lucky lady pick game.
	/// </summary>
	internal interface ILuckyLadyScatterView : IScatterPickGameView
	{
	}
}
