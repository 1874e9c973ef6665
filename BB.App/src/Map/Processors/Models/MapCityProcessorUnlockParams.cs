/*
 * Parameters for unlocking a city's labels: the city id, its section view and its label views.
 */
using System.Collections.Generic;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;

namespace BB.App.Map.Processors.Models
{
    public class MapCityProcessorUnlockParams
    {
        public readonly int CityId;
        public readonly IMapSectionView SectionView;
        public readonly IEnumerable<ILabelView> Labels;
        
        /// <summary>
        /// The label list is stored as given and exposed only as IEnumerable.
        /// </summary>
        public MapCityProcessorUnlockParams(int cityId, IMapSectionView sectionView, IReadOnlyList<ILabelView> labels)
        {
            CityId = cityId;
            SectionView = sectionView;
            Labels = labels;
        }
    }
}
