/*
 * Maps server city progress DTOs to CityProgressModel instances, keeping each int key. Each DTO's
 * level and points fields are copied, and every reward is converted through the reward ToModel
 * extension. A null dictionary or a null rewards array makes the LINQ calls throw
 * ArgumentNullException.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;

namespace BB.Features.Communication.Converters
{
    public static class CityProgressDataConverter
    {
        public static Dictionary<int, CityProgressModel> ConvertToCityProgressesModels(Dictionary<int, CityProgressDto> cityProgressDtos)
        {
            return cityProgressDtos.ToDictionary(x => x.Key, y => y.Value.ToModel());
        }

        public static CityProgressModel ToModel(this CityProgressDto dto)
        {
            return new CityProgressModel
            {
                Level = dto.level,
                Points = dto.points,
                PointsToLevel = dto.pointsToLevel,
                Rewards = dto.rewards.Select(r => r.ToModel()).ToArray()
            };
        }
    }
}
