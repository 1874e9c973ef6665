/*
 * Describes all the chests of one type that are shown together, with their skin and with summary
 * values computed once in the constructor from the chest list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefChestsGroupModel
    {
        public readonly ChestType Type;
        public readonly string ChestSkin;
        public readonly IReadOnlyList<ChefChestModel> Chests;
        public readonly int RegularChestsCount;
        public readonly bool HasStoreBenefit;

        public ChefChestsGroupModel(ChestType type, string chestSkin, IReadOnlyList<ChefChestModel> chests)
        {
            Type = type;
            ChestSkin = chestSkin;
            Chests = chests;
            HasStoreBenefit = chests.Any(c => c.IsStoreBenefit);
            // Extra-loot and store-benefit chests are left out, so chests [regular, regular,
            // benefit, extra] give a count of 2.
            RegularChestsCount = chests.Count(c => !c.IsExtraLoot && !c.IsStoreBenefit);
        }
    }
}
