/*
 * Four crab tiers numbered from one, so zero has no name.
 */
namespace BB.Features.PickCrab.Common.Models
{
    public enum PickCrabItemType
    {
        Normal = 1,
        Big = 2,
        Super = 3,
        Mega = 4
    }
}
