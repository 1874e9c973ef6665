/*
 * Groups the chests of one type and skin that the popup shows together, with their shuffle count
 * and chest tallies derived at construction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefChestsGroupModel
    {
        public readonly ChestType Type;
        public readonly string ChestSkin;
        public readonly IReadOnlyList<ChefChestModel> Chests;
        public readonly int ShufflesAmount;
        public readonly int RegularChestsCount;
        public readonly bool HasStoreBenefit;

        public ChefChestsGroupModel(ChestType type, string chestSkin, IReadOnlyList<ChefChestModel> chests, int shufflesAmount)
        {
            Type = type;
            ChestSkin = chestSkin;
            Chests = chests;
            ShufflesAmount = shufflesAmount;
            HasStoreBenefit = chests.Any(c => c.IsStoreBenefit);
            // A chest is regular only when it is neither extra loot nor a store benefit. For
            // example, three chests with one of each kind give a count of 1.
            RegularChestsCount = chests.Count(c => !c.IsExtraLoot && !c.IsStoreBenefit);
        }
    }
}
