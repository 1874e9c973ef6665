/*
 * Declares the puzzle counter view: it sets a current and a maximum amount and plays an update
 * animation.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views
{
	public interface ICollectionPuzzleCounterView : IContentView, IDisposableOwner, IDisposable
	{
		public void SetPuzzleAmount(int currentAmount, int maxAmount);
		public void ShowUpdateAnimation();
	}
}
