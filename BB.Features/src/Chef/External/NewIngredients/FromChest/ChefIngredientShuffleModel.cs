/*
 * Two immutable data holders. One holds a chest's uuid and its remaining shuffle count; the other
 * pairs a reward with such a shuffle model.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.NewIngredients.FromChest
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
}
