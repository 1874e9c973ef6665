namespace BB.Slots.Features.SelectionGames.Models
{
	/// <summary>
	/// The model of a selection game, made from the server's pick game data.
	/// </summary>
	internal interface ISelectionGameModel
	{
	}
}
