using BB.Slots.Features.PickGames.MiniGame.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views
{
	/// <summary>
	/// The view of a multiplier pick game.
	/// </summary>
	internal interface IMultiplierGameView : IMiniPickGameView
	{
	}
}
