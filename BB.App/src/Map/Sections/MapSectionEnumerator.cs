/*
 * Turns a dictionary of section models and every city from the repository into an ordered, cached
 * list of section data. InitializeSections groups cities by section, builds each section's scene
 * name, places each section by its Order and sorts the result. GetSections builds the list on its
 * first call and returns that same list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Map;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.App.Map.Sections
{
    public abstract class MapSectionEnumerator : IMapSectionEnumerator
    {
        /// <summary>
        /// The city whose Id equals this is never attached to any section, whatever its
        /// MapSectionId.
        /// </summary>
        private const int FinalCityId = 103;

        private readonly ICitiesRepository _citiesRepository;
        private readonly IReadOnlyDictionary<int, MapSectionModel> _sections;
        /// <summary>
        /// Null until the first GetSections call fills it; it is never rebuilt, so later repository
        /// changes are not seen.
        /// </summary>
        private IReadOnlyList<MapSectionData> _mapSections;

        /// <summary>
        /// Composite format string that receives the section model's Asset as argument {0} to build
        /// each section's scene name.
        /// </summary>
        protected abstract string SectionSceneFormat { get; }

        protected MapSectionEnumerator(ICitiesRepository citiesRepository, IReadOnlyDictionary<int, MapSectionModel> sections)
        {
            _citiesRepository = citiesRepository;
            _sections = sections;
        }

        /// <summary>
        /// Each city whose section is in sectionsMap joins that section's list, in repository
        /// order, after passing through GetCityModel; a section with no cities gets an empty list.
        /// Orders must run from 1 to sectionsMap.Count with no repeats: Order 0 or above Count
        /// throws IndexOutOfRangeException, and a repeated Order overwrites one slot and leaves
        /// another null.
        /// </summary>
        protected virtual IReadOnlyList<MapSectionData> InitializeSections(
            IReadOnlyDictionary<int, MapSectionModel> sectionsMap
        )
        {
            var cityDict = new Dictionary<int, List<CityModel>>(sectionsMap.Count);

            foreach (var cityModel in _citiesRepository.List())
            {
                var sectionId = cityModel.MapSectionId;
                
                if (sectionsMap.ContainsKey(sectionId) && cityModel.Id != FinalCityId)
                {
                    if (!cityDict.TryGetValue(sectionId, out var cities))
                    {
                        cities = new List<CityModel>(2);
                        cityDict[sectionId] = cities;
                    }
                    cities.Add(GetCityModel(cityModel));
                }
            }

            var mapSections = new MapSectionData[sectionsMap.Count];
            
            foreach (var kvp in sectionsMap)
            {
                var sectionModel = kvp.Value;
                var sectionIndex = kvp.Key;
                var scene = string.Format(SectionSceneFormat, sectionModel.Asset);
                // Order is 1-based, so Order 3 goes into slot 2.
                var sectionOrderIndex = sectionModel.Order - 1;
                if (!cityDict.TryGetValue(sectionIndex, out var cities))
                {
                    cities = new List<CityModel>(0);
                }
                
                var mapSection = new MapSectionData(sectionOrderIndex, scene, cities);
                mapSections[sectionOrderIndex] = mapSection;
            }
            
            // MapSectionsComparer orders by Index and puts any null slot first.
            Array.Sort(mapSections, new MapSectionsComparer());
            
            return mapSections;
        }

        /// <summary>
        /// Hook for subclasses to replace each city as it is grouped; the base returns it
        /// unchanged.
        /// </summary>
        protected virtual CityModel GetCityModel(CityModel model)
        {
            return model;
        }

        public IReadOnlyList<MapSectionData> GetSections()
        {
            return _mapSections ?? (_mapSections = InitializeSections(_sections));
        }
    }
}
