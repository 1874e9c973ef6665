/*
 * Declares the city postcards tab. It has four category-click events, placeholders for the
 * collection pass and the postcards, and a settable city category. WithMode returns the view so
 * calls chain.
 */
using BB.Assets;
using BB.Features.City.Models;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Inventory.CityPostcards.Views
{
	public interface ICityPostcardsTabView : IContentView, IDisposableOwner, IDisposable
	{
		public event Action BingoCategoryClicked;
		public event Action SpecialCategoryClicked;
		public event Action SlotsCategoryClicked;
		public event Action SeasonalCategoryClicked;

		public ContainerNode CollectionPassPlaceholder { get; }
		public ContainerNode PostcardsPlaceholder { get; }

		public CityCategory CityCategory { set; }

		public ICityPostcardsTabView WithMode(InventoryMode mode);
	}
}
