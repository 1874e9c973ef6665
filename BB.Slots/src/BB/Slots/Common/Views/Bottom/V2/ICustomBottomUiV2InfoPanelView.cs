namespace BB.Slots.Common.Views.Bottom.V2
{
	/// <summary>
	/// A machine's own info panel of the second version's bottom bar.
	/// </summary>
	public interface ICustomBottomUiV2InfoPanelView : IBottomUiV2InfoPanelView
	{
	}
}
