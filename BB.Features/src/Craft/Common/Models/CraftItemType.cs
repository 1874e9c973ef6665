/*
 * Four item sizes numbered 1 to 4, so the default value 0 names no member.
 */
namespace BB.Features.Craft.Common.Models
{
    public enum CraftItemType
    {
        Normal = 1,
        Big = 2,
        Super = 3,
        Mega = 4
    }
}
