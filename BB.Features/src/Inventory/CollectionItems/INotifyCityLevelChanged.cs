/*
 * Declares a LevelChanged event carrying a CityTier, implemented by both the slider and the cards
 * tab.
 */
using BB.Features.City.Models;
using System;

namespace BB.Features.Inventory.CollectionItems
{
	public interface INotifyCityLevelChanged
	{
		public event Action<CityTier> LevelChanged;
	}
}
