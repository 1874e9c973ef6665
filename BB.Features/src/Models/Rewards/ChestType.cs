/*
 * Chest types with explicit values: Unknown is 0, Free to Mighty run from 1 to 7, and the
 * extra-pick chests are 12 and 13.
 */
using Monosyne;

namespace BB.Features.Models.Rewards
{
    public enum ChestType
    {
        Unknown,
        Free = 1,
        Bronze = 2,
        Silver = 3,
        Gold = 4,
        Platinum = 5,
        Diamond = 6,
        Mighty = 7,
        ExtraPickSingle = 12,
        ExtraPickMulti = 13
    }
}
