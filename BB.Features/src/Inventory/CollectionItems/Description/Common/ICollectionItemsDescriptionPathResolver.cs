/*
 * Declares the asset paths that the collection item description uses: a main bundle id, the popup
 * and its template, one view path per content kind such as chest, gift, wheel or slots, and two
 * tooltip views.
 */
namespace BB.Features.Inventory.CollectionItems.Description.Common
{
	public interface ICollectionItemsDescriptionPathResolver
	{
		public string MainBundleId { get; }
		public string ResolveCollectionItemsDescriptionPopupPath();
		public string ResolveDescriptionTemplatePath();

		public string ResolveChestViewPath();
		public string ResolveGiftViewPath();
		public string ResolveFiveReelSlotsViewPath();
		public string ResolveScatterGameViewPath();
		public string ResolveShadowCardViewPath();
		public string ResolveWheelViewPath();
		public string ResolveBlitzyTreasureViewPath();
		public string ResolvePickGameViewPath();
		public string ResolveMoreGiftTooltipViewPath();
		public string ResolveMustWaitTooltipViewPath();
	}
}
