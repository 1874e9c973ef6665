namespace BB.Slots.Common.Views.Bottom.V2
{
	/// <summary>
	/// The built-in info panel of the second version's bottom bar.
	/// </summary>
	public interface IBuiltinBottomUiV2InfoPanelView : IBottomUiV2InfoPanelView
	{
	}
}
