/*
 * Mutable name and value pair attached to a piggy promotion.
 */
namespace BB.Features.Models.Piggy
{
    public class PiggyPromoFieldModel
    {
        public string Name;
        public string Value;
    }
}
