/*
 * Groups the indications attached to a dish, here one missing-ingredient entry.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class DishIndicationsModel
    {
        public readonly MissingIngredientModel MissingIngredient;

        public DishIndicationsModel(MissingIngredientModel missingIngredientIndication)
        {
            MissingIngredient = missingIngredientIndication;
        }
    }
}
