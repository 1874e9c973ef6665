/*
 * Declares the tier slider view: OnTierButtonPressed passes a button number, PressButton selects a
 * button, and DisableButtons disables them.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views
{
	public interface ICollectionPuzzleSliderView : IContentView, IDisposableOwner, IDisposable
	{
		public event Action<int> OnTierButtonPressed;

		public void PressButton(int buttonNumber);

		public void DisableButtons();
	}
}
