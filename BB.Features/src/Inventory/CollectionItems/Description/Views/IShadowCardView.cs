/*
 * Declares a shadow card view that can switch to showing its puzzle view.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
	public interface IShadowCardView : IContentView, IDisposableOwner, IDisposable
	{
		public void ShowPuzzleView();
	}
}
