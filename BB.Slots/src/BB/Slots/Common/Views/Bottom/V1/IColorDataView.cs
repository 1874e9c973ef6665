namespace BB.Slots.Common.Views.Bottom.V1
{
	/// <summary>
	/// The scene holding the machine's colour data for the bottom bar, which the presenters read.
	/// </summary>
	public interface IColorDataView : ISlotCityView, BB.Slots.Common.Ui.IColorDataProvider
	{
	}
}
