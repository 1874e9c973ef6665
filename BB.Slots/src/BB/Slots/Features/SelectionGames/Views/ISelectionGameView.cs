using BB.Slots.Common.Views;

namespace BB.Slots.Features.SelectionGames.Views
{
	/// <summary>
	/// The main view of a selection game.
	/// </summary>
	internal interface ISelectionGameView : ISlotCityView
	{
	}
}
