/*
 * Seed entity identified by Id, carrying the water it needs, the category that must be unlocked
 * and a name. The locked tooltip command reads its RequiredUnlockedCategory, and the info view
 * shows RequiredWaterAmount.
 */
using BB.Features.Chef.Common.Models;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenSeed : ChefEntityBase<int>
    {
        public readonly int RequiredWaterAmount;
        public readonly CategoryModel RequiredUnlockedCategory;
        public readonly string Name;

        public ChefGardenSeed(int id, int requiredWaterAmount, CategoryModel requiredUnlockedCategory, string name) : base(id)
        {
            RequiredWaterAmount = requiredWaterAmount;
            RequiredUnlockedCategory = requiredUnlockedCategory;
            Name = name;
        }
    }
}
