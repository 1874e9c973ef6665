/*
 * Converts store balance DTOs into boost and power-up models, shifting boost times by the
 * client-to-server delta and looking up city names.
 */
using System;
using BB.Features.Boosts.Models;
using BB.Features.City;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.MonosyneExt;

namespace BB.Features.Store.Tabs.Boosts
{
    public class StoreBalanceDtoConverter
    {
        private readonly ICitiesRepository _citiesRepository;

        public StoreBalanceDtoConverter(ICitiesRepository citiesRepository)
        {
            _citiesRepository = citiesRepository;
        }

        public StoreBoostModel Convert(StoreBoostDto dto)
        {
            // Both dates get the same delta added, so the gap between activation and expiration is
            // unchanged.
            TimeSpan delta = ServerTime.ClientToServerTimeDelta;
            DateTime dateActivated = dto.date_activated.ToDateTime() + delta;
            DateTime expiration = dto.expiration.ToDateTime() + delta;
            // A city id of 0 means the boost has no city and gets an empty name; any other id is
            // looked up in the repository.
            var cityName = dto.city_id == 0 ? string.Empty : _citiesRepository.Get(dto.city_id).Name;
            // The type id is cast straight to the enum with no range check.
            return new StoreBoostModel(dto.city_id, dateActivated, expiration, (BoostType) dto.type_id, dto.name, dto.tooltip_description, cityName);
        }
        
        public StorePowerUpsModel Convert(StorePowerUpDto dto)
        {
            return new StorePowerUpsModel((PowerUpType) dto.id, dto.amount, dto.name, dto.tooltip_description);
        }
    }
}
