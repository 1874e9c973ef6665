/*
 * Data object pairing an ingredient id with its amount, stored as a long.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefInvemtoryIngredientShortDto
    {
        public int ingredient_id;
        public long amount;
    }
}
