/*
 * Holds the inputs for the lock step of a city label processor: city, section view, the city's
 * current labels and the level at which the city unlocks.
 */
using System.Collections.Generic;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;

namespace BB.App.Map.Processors.Models
{
    public class MapCityProcessorLockParams
    {
        public readonly int CityId;
        public readonly IMapSectionView SectionView;
        /// <summary>
        /// May be null; the label processors read it with a null-conditional lookup.
        /// </summary>
        public readonly IEnumerable<ILabelView> Labels;
        /// <summary>
        /// Written by LevelLabelProcessor into the level label's UnlocksAt.
        /// </summary>
        public readonly int UnlockLevel;

        public MapCityProcessorLockParams(int cityId, IMapSectionView sectionView, IReadOnlyList<ILabelView> labels, int unlockLevel)
        {
            CityId = cityId;
            SectionView = sectionView;
            Labels = labels;
            UnlockLevel = unlockLevel;
        }
    }
}
