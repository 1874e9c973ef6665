/*
 * Declares the paged postcards table, with previous and next button events and a coming-soon state
 * it can show or hide.
 */
using BB.Assets;
using BB.Features.Infra;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Inventory.CityPostcards.Views
{
	public interface ICityPostcardsView : IPaginalView, ITableView, IContentView, IDisposableOwner, IDisposable
	{
		public event Action PreviousButtonClicked;
		public event Action NextButtonClicked;

		public void ShowComingSoon();
		public void HideComingSoon();
	}
}
