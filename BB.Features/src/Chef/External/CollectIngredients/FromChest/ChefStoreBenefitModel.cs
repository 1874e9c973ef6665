/*
 * Immutable record of a store benefit: a tier id, a percent value and a flag that marks it as an
 * extra multiplier.
 */
namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefStoreBenefitModel
    {
        public readonly int TierId;
        public readonly int Percent;
        public readonly bool IsExtraMultiplier;

        public ChefStoreBenefitModel(int tierId, int percent, bool isExtraMultiplier)
        {
            TierId = tierId;
            Percent = percent;
            IsExtraMultiplier = isExtraMultiplier;
        }
    }
}
