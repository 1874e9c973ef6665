namespace BB.Slots.Common.Views.Sounds
{
	/// <summary>
	/// The scene holding the machine's own sounds.
	/// </summary>
	public interface ISlotSoundsView : ISlotCityView
	{
	}
}
