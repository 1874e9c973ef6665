/*
 * Immutable data for an economy-change text animation, built by ToModel from the matching DTO: an
 * asset string plus the current and next values.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class EconomyChangeDynamicTextAnimatorModel
    {
        public readonly string Asset;
        public readonly int CurrentValue;
        public readonly int NextValue;

        public EconomyChangeDynamicTextAnimatorModel(string asset, int currentValue, int nextValue)
        {
            Asset = asset;
            CurrentValue = currentValue;
            NextValue = nextValue;
        }
    }
}
