/*
 * Holds two city values from deep link JSON and copies them one-to-one into a DeeplinkDataModel.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Dto
{
    public class DeeplinkDataDto
    {
        public int general_last_played_city;
        public int last_played_not_completed_city;
    }

    public static class DeeplinkDataDtoExtensions
    {
        /// <summary>
        /// The fields are read directly, so calling this on a null dto throws
        /// NullReferenceException.
        /// </summary>
        public static DeeplinkDataModel ToModel(this DeeplinkDataDto deepLinkDataDto)
        {
            return new DeeplinkDataModel
            {
                GeneralLastPlayedCity = deepLinkDataDto.general_last_played_city,
                LastPlayedNotCompletedCity = deepLinkDataDto.last_played_not_completed_city
            };
        }
    }
}
