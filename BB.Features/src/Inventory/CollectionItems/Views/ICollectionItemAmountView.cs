/*
 * Declares a collection item's amount view: it sets an amount, toggles its visibility, marks the
 * item hard to get, and animates asynchronously.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.CollectionItems.Views
{
	public interface ICollectionItemAmountView : IContentView, IDisposableOwner, IDisposable
	{
		public void SetAmount(int amount);

		public void SetViewState(bool isAmountVisible);
		public void ShowHardToGet();
		public Task ShowAmountAnimationAsync(CancellationToken token);
	}
}
