/*
 * Copies an EconomyChangeDynamicTextAnimatorDto field by field into its immutable model; a null
 * dto throws on the first field access.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Dto
{
    public static class DynamicTextAnimatorDtoExtensions
    {
        public static EconomyChangeDynamicTextAnimatorModel ToModel(this EconomyChangeDynamicTextAnimatorDto dto)
        {
            return new EconomyChangeDynamicTextAnimatorModel(dto.asset, dto.current_value, dto.next_value);
        }
    }
}
