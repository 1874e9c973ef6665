namespace BB.Slots.Common.Views.Bottom.V1
{
	/// <summary>
	/// A machine's own label of the bet.
	/// </summary>
	public interface ICustomBetLabelView : ISlotCityView
	{
	}
}
