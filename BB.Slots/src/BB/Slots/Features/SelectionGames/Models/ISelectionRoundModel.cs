namespace BB.Slots.Features.SelectionGames.Models
{
	/// <summary>
	/// The model of one round of a selection game.
	/// </summary>
	internal interface ISelectionRoundModel
	{
	}
}
