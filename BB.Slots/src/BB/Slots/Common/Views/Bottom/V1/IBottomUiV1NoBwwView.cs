namespace BB.Slots.Common.Views.Bottom.V1
{
	/// <summary>
	/// The first version's bottom bar without the big win wheels bar.
	/// </summary>
	public interface IBottomUiV1NoBwwView : IBottomUiV1View
	{
	}
}
