/*
 * Declares the collection item template: a scroll item bound to a CollectionItemViewModel. It
 * hosts an item view, takes a size and a set of view option flags, and plays an async amount
 * animation.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.MVC;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Views
{
	public interface ICollectionItemTemplateView : IContentView, IDisposableOwner, IDisposable, UI.ModelView.IDataView<CollectionItemViewModel>, IScrollItem
	{
		public Size CollectionItemSize { get; }

		public void SetCollectionItem(IContentView itemView);
		public void SetSize(int width, int height);
		public void SetConfigOptions(CollectionItemViewOptions config);
		public Task ShowAmountAnimationAsync(CancellationToken token);
	}
}
