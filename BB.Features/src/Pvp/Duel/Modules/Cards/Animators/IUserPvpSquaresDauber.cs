namespace BB.Features.Pvp.Duel.Modules.Cards.Animators
{
	/// <summary>
	/// Daubs squares on the user's card.
	/// </summary>
	internal interface IUserPvpSquaresDauber : IPvpSquaresDauber
	{
	}
}
