/*
 * Builds the ingredient info popup view model from a chef id and a get-ingredient-popup response
 * DTO.
 */
using BB.Features.Chef.External.Bsn.IngredientInfoPopup;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefIngredientModelConverter
{
    ChefIngredientPopupViewModel Convert(int chefId, ChefGetIngredientPopupResponseDto dto);
}
