/*
 * Holds mutable snake_case fields that ToModel copies into EconomyChangeDynamicTextAnimatorModel.
 */
namespace BB.Features.FeaturedSystem.Dto
{
    public class EconomyChangeDynamicTextAnimatorDto
    {
        public string asset;
        public int current_value;
        public int next_value;
    }
}
