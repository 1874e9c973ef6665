using BB.Slots.Features.PickGames.ScatterGame.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views
{
	/// <summary>
	/// The view of the penguin cocktail pick game.
	/// </summary>
	internal interface IPenguinCocktailScatterView : IScatterPickGameView
	{
	}
}
