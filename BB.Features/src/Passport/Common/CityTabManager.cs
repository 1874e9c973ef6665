/*
 * Maps a city to the passport tab it belongs on. Slots-type cities always map to the Slots tab,
 * and other cities map by category.
 */
using System;
using BB.Features.City.Models;

namespace BB.Features.Passport.Common
{
	public class CityTabManager : ICityTabManager
	{
		public bool CheckIfSuitable(CityModel cityModel, CityTab expectedCityTab)
		{
			// Unavailable cities are rejected before mapping, so they never reach the throwing
			// cases.
			if (!cityModel.IsAvailable)
			{
				return false;
			}

			return GetCityTabFrom(cityModel) == expectedCityTab;
		}

		public CityTab GetCityTabFrom(CityModel cityModel)
		{
			if (cityModel.Type == CityType.Slots)
			{
				return CityTab.Slots;
			}

			switch (cityModel.Category)
			{
				case CityCategory.Unknown:
				case CityCategory.Slots:
					// A non-slots city with Unknown or Slots category is treated as invalid and
					// throws, including from CheckIfSuitable.
					throw new InvalidOperationException();
				case CityCategory.Bingo:
					return CityTab.BingoMap;
				case CityCategory.Special:
					return CityTab.BingoBonus;
				case CityCategory.Seasonal:
					return CityTab.BingoSeasonal;
				default:
					throw new ArgumentOutOfRangeException(nameof(cityModel.Category), cityModel.Category, null);
			}
		}
	}
}
