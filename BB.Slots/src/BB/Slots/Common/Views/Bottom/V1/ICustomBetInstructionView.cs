namespace BB.Slots.Common.Views.Bottom.V1
{
	/// <summary>
	/// A machine's own instruction shown in the bet tooltip.
	/// </summary>
	public interface ICustomBetInstructionView : ISlotCityView
	{
	}
}
