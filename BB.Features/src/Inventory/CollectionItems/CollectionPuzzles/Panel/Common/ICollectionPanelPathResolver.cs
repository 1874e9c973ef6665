/*
 * Declares a lookup of the slider view's path by slider type.
 */
namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common
{
	public interface ICollectionPanelPathResolver
	{
		public string ResolveSliderViewPath(CollectionPuzzleSliderType sliderType);
	}
}
