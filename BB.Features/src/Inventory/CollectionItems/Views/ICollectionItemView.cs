/*
 * Declares a collection item view that takes an amount view, can be marked hard to get, and
 * reports its centre position.
 */
using Monosyne;

namespace BB.Features.Inventory.CollectionItems.Views
{
	public interface ICollectionItemView : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, System.IDisposable
	{
		public void ShowHardToGet();
		public void SetAmountView(ICollectionItemAmountView amountView);
		public Vector2D GetCenterPosition();
	}
}
