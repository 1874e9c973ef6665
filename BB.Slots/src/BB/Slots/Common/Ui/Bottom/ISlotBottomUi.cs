using BB.Slots.Common.Ui.Bottom.States;

namespace BB.Slots.Common.Ui.Bottom
{
	/// <summary>
	/// The slot's bottom bar.
	/// </summary>
	public interface ISlotBottomUi : ISlotUi<BottomUiState>
	{
	}
}
