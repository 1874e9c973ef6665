using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Views
{
	/// <summary>
	/// One sector of the bonus wheel.
	/// </summary>
	internal interface IWheelBonusItemView : IPickItemView
	{
	}
}
