/*
 * Parameters for updating city labels: a label data provider, the city facade and the label views.
 */
using System.Collections.Generic;
using BB.App.Map.Processors.Providers;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Features.City;

namespace BB.App.Map.Processors.Models
{
    public class MapCityProcessorUpdateParams
    {
        public readonly ILabelProcessorDataProvider DataProvider;
        public readonly ICityFacade CityFacade;
        public readonly IEnumerable<ILabelView> Labels;
        
        /// <summary>
        /// Labels are accepted as a read-only list but exposed only as IEnumerable; the list is
        /// stored as given, not copied.
        /// </summary>
        public MapCityProcessorUpdateParams(ILabelProcessorDataProvider dataProvider, ICityFacade cityFacade, 
            IReadOnlyList<ILabelView> labels)
        {
            DataProvider = dataProvider;
            CityFacade = cityFacade;
            Labels = labels;
        }
    }
}
