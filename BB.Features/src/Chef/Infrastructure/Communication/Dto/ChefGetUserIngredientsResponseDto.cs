/*
 * User inventory reply: the base status plus one short entry per ingredient, giving its id and an
 * amount stored as a long.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetUserIngredientsResponseDto : ChefStatusResponseDtoBase
    {
        public ChefInventoryIngredientShortDto[] inventory;
    }

    internal class ChefInventoryIngredientShortDto
    {
        public int ingredient_id;
        public long amount;
    }
}
