/*
 * Declares the description template view: a scroll item bound to a CollectionItemViewModel that
 * exposes the item's size and plays an async amount animation.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.MVC;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
	public interface ICollectionItemDescriptionTemplateView : IContentView, IDisposableOwner, IDisposable, UI.ModelView.IDataView<CollectionItemViewModel>, IScrollItem
	{
		public Size CollectionItemSize { get; }
		public Task ShowAmountAnimationAsync(CancellationToken token);
	}
}
