namespace BB.Slots.Features.SelectionGames.Models
{
	/// <summary>
	/// The model of one pick in a selection round.
	/// </summary>
	internal interface ISelectionPickModel
	{
	}
}
