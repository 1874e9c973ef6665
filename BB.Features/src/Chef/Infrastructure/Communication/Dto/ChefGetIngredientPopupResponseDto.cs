/*
 * Ingredient popup reply: the ingredient's id, name, rarity, special state, signature state
 * string, an amount, and a list of dish states.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetIngredientPopupResponseDto : ChefStatusResponseDtoBase
    {
        public int id;
        public string name;
        public RewardRarity rarity;
        public IngredientSpecialStateType specialState;
        public string signatureState;
        public int amount;
        public ChefDishDto[] dishes;
    }
}
