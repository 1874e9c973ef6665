/*
 * Builds CityModel objects from static-data city DTOs on first request and caches them by id.
 * Get(int) checks the cache, then the static data, and passes new DTOs to CreateCityModel, which
 * fills in the config, remapped parent id, bingo map order, milestone and child link. List maps
 * every static-data city through Get, so enumerating it fills the cache, and the prefix lookup
 * scans that list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Converters;
using BB.Features.City.Models;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Utils;

namespace BB.Features.City
{
    internal class CitiesRepository : ICitiesRepository
    {
        private readonly IStaticDataRepository _repository;
        private readonly ICityModelConverter _converter;
        /// <summary>
        /// Cache of built models, filled only by Get(int) and never cleared.
        /// </summary>
        private readonly Dictionary<int, CityModel> _cities = new Dictionary<int, CityModel>();
        private readonly ICityMapper _cityMapper;

        public CitiesRepository(IStaticDataRepository repository, ICityModelConverter converter, ICityMapper cityMapper)
        {
            _repository = repository;
            _converter = converter;
            _cityMapper = cityMapper;
        }

        /// <summary>
        /// Returns null when the id is neither cached nor in the static data; otherwise the model
        /// is built once and later calls are served from the cache.
        /// </summary>
        public CityModel Get(int id)
        {
            if (!_cities.TryGetValue(id, out var model))
            {
                if (_repository.City.TryGetValue(id, out var dto))
                {
                    model = CreateCityModel(dto);
                    _cities.Add(model.Id, model);
                }
            }

            return model;
        }

        /// <summary>
        /// Linear scan that stops at the first match and builds and caches each city it passes;
        /// null when no prefix matches.
        /// </summary>
        public CityModel Get(string cityPrefix)
        {
            return List().FirstOrDefault(x => x.Prefix == cityPrefix);
        }

        public IEnumerable<CityModel> List()
        {
            // Lazy: nothing is built until the result is enumerated, and each enumeration goes
            // through Get again.
            return _repository.City.Values.Select(c => Get(c.id));
        }

        public bool Contains(int id)
        {
            return _repository.City.ContainsKey(id);
        }

        private CityModel CreateCityModel(CityDto dto)
        {
            var model = _converter.ToCityModel(dto);

            model.Config = CreateCityConfig(dto.city_config_id);

            model.ParentCityId = _cityMapper.MapIncomingId(model.ParentCityId);

            // Non-bingo cities get -1; bingo cities get their position in the bingo city sequence.
            model.MapCityOrder = model.Category == CityCategory.Bingo ? _repository.BingoCitySequence.IndexOf(model.Id) : -1;

            if (model.Category == CityCategory.Bingo)
            {
                // The first milestone that lists this city wins; if none does, MapMilestoneId
                // keeps the value the converter gave it.
                foreach (var milestone in _repository.MapMilestones.Values)
                {
                    if (milestone.cities.Contains(model.Id))
                    {
                        model.MapMilestoneId = milestone.milestone_id;
                        break;
                    }
                }
            }

            // The child is the static-data city whose parent_city_id equals this city's id after
            // outgoing mapping.
            var mappedParentId = _cityMapper.MapOutgoingId(dto.id);

            var child = _repository.City.Values
                .FirstOrDefault(c => c.parent_city_id == mappedParentId);

            if (child != null)
            {
                var childModel = CreateCityModel(child);
                childModel.ParentCityId = model.Id;
                model.ChildCityId = child.id;
            }

            return model;
        }

        private CityConfigModel CreateCityConfig(int cityConfigId)
        {
            if (_repository.CityConfig.TryGetValue(cityConfigId, out var cityConfigDto))
                return CityConfigConverter.ToCityConfigModel(cityConfigDto);

            // Fallback when the config id is missing from the static data.
            return new CityConfigModel { HasCollections = true };
        }
    }
}
