/*
 * Chooses where the map opens, either as a scroll position or as a section index. Both lookups
 * prefer the section containing the requested city, then state remembered from earlier visits,
 * then an initial index that subclasses compute. LastPosition starts as NaN and LastVisibleRange
 * starts as empty to mark that no earlier state is known.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Models;
using BB.Utils;
using DynamicConfig;
using Monosyne;

namespace BB.App.Map.Sections
{
	public abstract class MapInitialPositionProviderBase : IMapInitialPositionProvider
	{
		private readonly IDynamicConfig _dynamicConfig;
		private readonly Dictionary<CityType, string> _configKeys = new Dictionary<CityType, string>
		{
			{CityType.Bingo, "tutorial:start_bingo_map_section"},
			{CityType.Slots, "tutorial:start_slots_map_section"},
		};

		protected int LastPlayedCityId;
		protected MapInitialPositionProviderBase(IDynamicConfig dynamicConfig)
		{
			_dynamicConfig = dynamicConfig;
			LastPosition = float.NaN;
			LastVisibleRange = IntRange.Empty;
		}

		public float LastPosition { get; set; }
		public IntRange LastVisibleRange { get; set; }

		public float GetMapPosition(int cityId, long userLevel, IReadOnlyList<MapSectionData> sectionsData, Size sectionSize)
		{
			if (TryGetCitySectionIndex(sectionsData, cityId, out var citySectionIndex))
			{
				return GetSectionPosition(sectionsData, citySectionIndex, sectionSize);
			}

			// A remembered position is used only when one was stored and the subclass does not ask
			// to ignore it.
			if (!float.IsNaN(LastPosition) && !IgnoreLastPosition)
			{
				return LastPosition;
			}

			var initialSectionIndex = GetInitialSectionIndex(sectionsData, userLevel);
			return GetSectionPosition(sectionsData, initialSectionIndex, sectionSize);
		}

		public int GetMapIndex(int cityId, long userLevel, IReadOnlyList<MapSectionData> sectionsData)
		{
			if (TryGetCitySectionIndex(sectionsData, cityId, out var citySectionIndex))
			{
				return citySectionIndex;
			}

			// Unlike GetMapPosition, this fallback does not consult IgnoreLastPosition.
			if (LastVisibleRange.HasValue)
			{
				return LastVisibleRange.From;
			}

			return GetInitialSectionIndex(sectionsData, userLevel);
		}

		protected int GetLastLevelUnlockedSectionIndex(IReadOnlyList<MapSectionData> mapSectionData, long userLevel)
		{
			var anyCity = mapSectionData.FirstOrDefault(s => s.Cities.Count > 0);

			// If no section has any city, the bingo config value is returned for either map type.
			if (anyCity == null)
			{
				return _dynamicConfig.Get<int>(_configKeys[CityType.Bingo]);
			}

			// Returns the highest-index section holding a city unlocked at or below the user's
			// level.
			return mapSectionData.LastIndexOf(x => x.Cities.Any(c => c.UnlockLevel <= userLevel));
		}

		protected abstract bool IgnoreLastPosition { get; }

		protected abstract int GetInitialSectionIndex(IReadOnlyList<MapSectionData> mapSectionData, long userLevel);

		protected float GetSectionPosition(IReadOnlyList<MapSectionData> sectionsData, int index, Size sectionSize)
		{
			// Section 0 sits at the largest offset and the last section sits at 0. With 5 sections
			// of height 1000, index 1 gives (5 - 1 - 1) * 1000 = 3000.
			return (sectionsData.Count - index - 1) * sectionSize.Height;
		}

		protected bool TryGetCitySectionIndex(IReadOnlyList<MapSectionData> mapSectionData, int cityId, out int citySectionIndex)
		{
			// If a city id appears in several sections, the last one wins. The code treats -1 as
			// not found.
			citySectionIndex = mapSectionData.LastIndexOf(x => x.Cities.Any(c => c.Id == cityId));
			var found = citySectionIndex != -1;

			return found;
		}
	}
}
