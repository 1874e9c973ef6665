namespace BB.Features.Pvp.Duel.Modules.Cards.Animators
{
	/// <summary>
	/// Daubs squares on the opponent's card.
	/// </summary>
	internal interface IOpponentPvpSquaresDauber : IPvpSquaresDauber
	{
	}
}
