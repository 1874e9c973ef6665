/*
 * Ingredient shuffle request: the staged chest uuid, an ingredient id, and an amount stored as a
 * long.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefIngredientShuffleRequest : ChefRequestDtoBase
    {
        public string stagedChestUuid;
        public int ingredientId;
        public long ingredientAmount;
    }
}
