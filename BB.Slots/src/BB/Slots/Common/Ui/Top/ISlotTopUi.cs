using BB.Slots.Common.Ui.Top.States;

namespace BB.Slots.Common.Ui.Top
{
	/// <summary>
	/// The slot's top bar.
	/// </summary>
	public interface ISlotTopUi : ISlotUi<TopUiState>
	{
	}
}
