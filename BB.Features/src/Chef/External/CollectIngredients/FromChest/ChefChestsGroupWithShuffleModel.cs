/*
 * Extends the chest group model with a shuffle count. Type, skin and chests go to the base model,
 * and this class only adds the ShufflesAmount value.
 */
using BB.Features.Models.Rewards;

using System.Collections.Generic;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefChestsGroupWithShuffleModel : ChefChestsGroupModel
    {
        public readonly int ShufflesAmount;

        public ChefChestsGroupWithShuffleModel(ChestType type, string chestSkin, IReadOnlyList<ChefChestModel> chests, int shufflesAmount)
          : base(type, chestSkin, chests)
        {
            ShufflesAmount = shufflesAmount;
        }
    }
}
