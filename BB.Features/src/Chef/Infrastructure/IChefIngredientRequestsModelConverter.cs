/*
 * Builds the help friends popup view model for ingredient requests from a get-ingredient-requests
 * response DTO.
 */
using BB.Features.Chef.External.Bsn.HelpFriendsPopup;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefIngredientRequestsModelConverter
{
    ChefIngredientRequestsViewModel Convert(ChefGetIngredientRequestsResponseDto dto);
}
