/*
 * Converts a special chest DTO into the feature's model, carrying over only restaurantId; a null
 * DTO throws NullReferenceException.
 */
using BB.Features.Chef.External.RoomModule.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Chef.External.RoomModule.Common
{
    public class ChefDataConverter : IChefDataConverter
    {
        public ChefSpecialChestModel ToSpecialChestModel(SpecialChestDto specialChestDto)
        {
            return new ChefSpecialChestModel(specialChestDto.restaurantId);
        }
    }
}
