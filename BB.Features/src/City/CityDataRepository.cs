/*
 * Stores per-city runtime data collected from server responses and hands it out by city id.
 * Collect converts each incoming DTO into a CityDataModel and overwrites any entry with the same
 * city id, so the last item for an id wins, and entries are never removed. TryGet returns false
 * for cities that no data has arrived for.
 */
using System.Collections.Generic;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.City
{
    internal class CityDataRepository : ICityDataRepository, IRequestCollector<CityDataDto>
    {
        private readonly Dictionary<int, CityDataModel> _data = new Dictionary<int, CityDataModel>();

        public bool TryGet(int id, out CityDataModel data)
        {
            return _data.TryGetValue(id, out data);
        }

        public void Collect(IDataEnumerator<CityDataDto> enumerator)
        {
            foreach (var item in enumerator.Enumerate())
            {
                var data = CreateCityData(item);

                _data[item.city_id] = data;
            }
        }

        /// <summary>
        /// Card sale and carousel state are optional; when the DTO omits them, the model's
        /// properties keep their defaults.
        /// </summary>
        private static CityDataModel CreateCityData(CityDataDto dto)
        {
            var data = new CityDataModel
            {
                MinBet = dto.min_bet,
                TotalMinBet = dto.min_bet_total,
                IsEarlyAccessPurchased = dto.purchased_early_access,
            };

            if (dto.card_sale is object)
            {
                data.CardsSale = CreateCardSale(dto.card_sale);
            }
            
            if (dto.carousel_state is object)
            {
                data.CarouselState = CreateCarouselState(dto.carousel_state);
            }
            

            return data;
        }

        /// <summary>
        /// Copies the sale fields one to one, dates included.
        /// </summary>
        private static CityCardsSaleModel CreateCardSale(CardSaleCityDto dto)
        {
            return new CityCardsSaleModel
            {
                CardDiscount = dto.card_discount,
                DateEnd = dto.date_end,
                DateStart = dto.date_start,
                Description = dto.description,
                Header = dto.header,
                SecondChanceDiscount = dto.second_chance_discount
            };
        }
        
        private static CarouselStateModel CreateCarouselState(CarouselStateDto dto)
        {
            // A comingSoon value above zero maps to true; zero or a negative value maps to false.
            return new CarouselStateModel
            {
                FeatureId = dto.featureId,
                FsEventId = dto.fsEventId,
                ComingSoon = dto.comingSoon > 0,
                Hidden = dto.hidden
            }; 
        }
    }
}
