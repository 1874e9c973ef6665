/*
 * Declares the collapsed docks popup, a cancellable decoration view that completes with Unit,
 * exposes top and regular icon components, shows the dock normally or as unlocking, hides it, and
 * sets how many top and regular items appear.
 */
using BB.Assets;
using Monosyne;
using BB.Controllers;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Decoration;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IFeaturedDocksCollapsedPopup : IContentViewWithResult<Unit>, ICancallable, IDecorationView
	{
		IReadOnlyList<IFeaturedDockIconComponent> TopIconComponents { get; }
		
		IReadOnlyList<IFeaturedDockIconComponent> IconComponents { get; }
		
		Task ShowDockUnlockingAsync();
		
		Task ShowDockAsync();

		Task HideDockAsync();
		
		void ShowTopItems(int itemsCount);
		
		void HideTopItems();
		
		void SetItems(int itemsCount);
	}
}
