using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Views
{
	/// <summary>
	/// The view of a mini pick game.
	/// </summary>
	internal interface IMiniPickGameView : IPickGameView
	{
	}
}
