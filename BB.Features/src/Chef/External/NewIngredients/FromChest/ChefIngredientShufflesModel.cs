/*
 * Aggregates per-chest shuffle counts. TotalAmount is summed once at construction, while
 * LeftAmount re-sums the list on every read. For example, chests with 2 and 3 left give 5, and
 * HasShuffles is true for any sum above 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefIngredientShufflesModel
    {
        public readonly IList<ChefIngredientShuffleModel> Shuffles;
        public readonly int TotalAmount;
        public int LeftAmount => Shuffles.Sum(s => s.LeftAmount);
        public bool HasShuffles => LeftAmount > 0;

        public ChefIngredientShufflesModel(IList<ChefIngredientShuffleModel> shuffles)
        {
            Shuffles = shuffles;
            TotalAmount = Shuffles.Sum(s => s.LeftAmount);
        }
    }
}
