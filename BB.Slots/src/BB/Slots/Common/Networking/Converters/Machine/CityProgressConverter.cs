/*
 * Converts a city progress DTO into its model, copying level and points and running each reward
 * DTO through the rewards converter.
 */
using System.Linq;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class CityProgressConverter
    {
        /// <summary>
        /// A null DTO yields null; otherwise the model holds one converted reward per entry, in the
        /// same order.
        /// </summary>
        public static CityProgressModel ToModel(this CityProgressDto dto)
        {
            if (dto == null)
            {
                return null;
            }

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
