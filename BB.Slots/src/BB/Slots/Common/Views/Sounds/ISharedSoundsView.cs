namespace BB.Slots.Common.Views.Sounds
{
	/// <summary>
	/// The scene holding the sounds all machines share.
	/// </summary>
	public interface ISharedSoundsView : ISlotCityView
	{
	}
}
