/*
 * Declares the city level slider. Fluent setters take the user's current tier and the arrow's
 * initial tier. It also enables buttons and the arrow, reports per-tier position and size, and
 * animates or changes the city tier. LevelChanged comes from INotifyCityLevelChanged.
 */
using BB.Assets;
using BB.Features.City.Models;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.Inventory.CollectionItems.Views
{
	public interface ICityLevelSliderView : INotifyCityLevelChanged, IContentView, IDisposableOwner, IDisposable
	{
		public ICityLevelSliderView WithCurrentUserTier(CityTier cityTier);
		public ICityLevelSliderView WithInitialArrowTier(CityTier cityTier);

		public void SetButtonsState(bool areEnable);
		public void SetArrowState(bool isEnable);
		public Vector2D GetCityTierPosition(CityTier cityTier);
		public Size GetCityTierSize(CityTier cityTier);

		public void AnimateCityTier(CityTier cityTier);
		public void ChangeCityLevel(CityTier cityTier);
	}
}
