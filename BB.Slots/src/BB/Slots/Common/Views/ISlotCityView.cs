using BB.Assets;

namespace BB.Slots.Common.Views
{
	/// <summary>
	/// A view of the slot city's scene.
	/// </summary>
	public interface ISlotCityView : IContentView
	{
	}
}
