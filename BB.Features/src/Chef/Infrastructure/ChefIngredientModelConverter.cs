/*
 * Builds the ingredient info popup view model from the server response, making one dish row per
 * response dish with a resolved medium-size image path.
 */
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.Bsn.IngredientInfoPopup;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefIngredientModelConverter : IChefIngredientModelConverter
    {
        private readonly IChefResourcesPathResolver _pathResolver;

        public ChefIngredientModelConverter(IChefResourcesPathResolver pathResolver)
        {
            _pathResolver = pathResolver;
        }

        public ChefIngredientPopupViewModel Convert(int chefId, ChefGetIngredientPopupResponseDto dto)
        {
            // Dishes keep their response order. dto.dishes must be non-null, because Select would
            // throw on null.
            var dishes = dto.dishes.Select(d => CreateDishViewModel(chefId, d)).ToList();

            return new ChefIngredientPopupViewModel(dto.id, dto.name, dto.rarity,
                dto.signatureState, dto.specialState, dto.amount, dishes);
        }

        private ChefDishIngredientInfoPopupViewModel CreateDishViewModel(int chefId, ChefDishDto dish)
        {
            // The image path is resolved from the chef id, the dish id and the medium size. The
            // DTO carries no path.
            var imagePath = _pathResolver.GetDishImagePath(chefId, dish.id, ChefResourceSize.Medium);
            return new ChefDishIngredientInfoPopupViewModel(dish.name, dish.wasCooked, dish.isLocked, imagePath,
                dish.amountToCook);
        }
    }
}
