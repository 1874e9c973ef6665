/*
 * Converts a special chest DTO from the authentication DTO namespace into the room module's
 * special chest model.
 */
using BB.Features.Chef.External.RoomModule.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Chef.External.RoomModule.Common;

public interface IChefDataConverter
{
    ChefSpecialChestModel ToSpecialChestModel(SpecialChestDto specialChestDto);
}
