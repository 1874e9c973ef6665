/*
 * Plain data holders for chest shuffles. A shuffle pairs a chest uuid with its remaining count, a
 * result pairs a reward with the shuffle it came from, and the collection model adds up the
 * remaining counts.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefIngredientShuffleModel
    {
        public readonly string ChestUuid;
        public readonly int LeftAmount;

        public ChefIngredientShuffleModel(string chestUuid, int leftAmount)
        {
            ChestUuid = chestUuid;
            LeftAmount = leftAmount;
        }
    }

    internal class ChefIngredientShuffleResultModel
    {
        public readonly RewardModel Reward;

        public readonly ChefIngredientShuffleModel Shuffle;

        public ChefIngredientShuffleResultModel(RewardModel reward, ChefIngredientShuffleModel shuffle)
        {
            Reward = reward;
            Shuffle = shuffle;
        }
    }

    internal class ChefIngredientShufflesModel
    {
        public readonly IList<ChefIngredientShuffleModel> Shuffles;

        public readonly int TotalAmount;

        public ChefIngredientShufflesModel(IList<ChefIngredientShuffleModel> shuffles)
        {
            Shuffles = shuffles;
            // TotalAmount is summed once here, while LeftAmount sums again on each read. Example:
            // shuffles with 2 and 3 left give 5 for both, and they differ only if the list's
            // contents change later.
            TotalAmount = Shuffles.Sum(s => s.LeftAmount);
        }

        public int LeftAmount => Shuffles.Sum(s => s.LeftAmount);

        /// <summary>
        /// An empty list sums to 0, so it reports no shuffles.
        /// </summary>
        public bool HasShuffles => LeftAmount > 0;
    }
}
