using BB.Slots.Common.Ui.Bottom.States;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
	/// <summary>
	/// Shows one part of the bottom bar in the bar's state.
	/// </summary>
	public interface IBottomUiPresenter : ISlotUiPresenter<BottomUiState>
	{
	}
}
