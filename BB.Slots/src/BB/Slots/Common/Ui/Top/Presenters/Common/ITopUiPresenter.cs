using BB.Slots.Common.Ui.Top.States;

namespace BB.Slots.Common.Ui.Top.Presenters.Common
{
	/// <summary>
	/// Shows one part of the top bar in the bar's state.
	/// </summary>
	public interface ITopUiPresenter : ISlotUiPresenter<TopUiState>
	{
	}
}
