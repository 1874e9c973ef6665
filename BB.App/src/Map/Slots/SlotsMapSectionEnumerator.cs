/*
 * Enumerates slots map sections from the static data's slot section table. It drops the leading
 * sections and renumbers the rest from zero, and it routes each city model through a city id
 * mapper. Cities whose id maps to a different id are replaced by the repository's model for that
 * id.
 */
using System.Collections.Generic;
using System.Linq;
using BB.App.Map.Sections;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Map;
using BB.Features.Models.Rewards;

namespace BB.App.Map.Slots
{
    public class SlotsMapSectionEnumerator : MapSectionEnumerator
    {
        private readonly BB.Features.City.ICitiesRepository _citiesRepository;
        private readonly BB.Features.City.ICityMapper _cityMapper;

        public SlotsMapSectionEnumerator(BB.Features.Communication.StaticData.IStaticDataRepository staticDataRepository, 
                                         BB.Features.City.ICitiesRepository citiesRepository,
                                         BB.Features.City.ICityMapper cityMapper)
            : base(citiesRepository, MapUtils.ToDictionary(staticDataRepository.SlotsMapSections))
        {
            _citiesRepository = citiesRepository;
            _cityMapper = cityMapper;
        }

        /// <summary>
        /// The number of leading section indexes removed and subtracted from every remaining index.
        /// </summary>
        private const int Skip = 6;
        protected override string SectionSceneFormat { get => "dynamic/maps/slots/{0}"; }

        protected override IReadOnlyList<MapSectionData> InitializeSections(IReadOnlyDictionary<int, BB.Features.Map.MapSectionModel> sectionsMap)
        {
            var sections = base.InitializeSections(sectionsMap);
            // For example, indexes 0 to 5 are dropped, index 6 becomes 0 and index 9 becomes 3.
            // Any section with an index below 6 never appears in the result.
            return sections.Where(s => s.Index >= Skip)
                           .Select(s => new MapSectionData(s.Index - Skip, s.Scene, s.Cities))
                           .ToArray();
        }
        
        /// <summary>
        /// Keeps the given model when the mapper returns the same id. Otherwise it looks up the
        /// mapped id in the repository; for example, a mapped id of 12 returns the repository's
        /// model for city 12.
        /// </summary>
        protected override BB.Features.City.Models.CityModel GetCityModel(BB.Features.City.Models.CityModel model)
        {
            var incomingId = _cityMapper.MapIncomingId(model.Id);
            if (incomingId == model.Id)
                return model;
            
            return _citiesRepository.Get(incomingId);
        }
    }
}
