/*
 * PvP item sizes numbered from 1, so the default value 0 has no name.
 */
namespace BB.Features.Pvp.Common
{
    public enum PvpItemType
    {
        Normal = 1,
        Big = 2,
        Super = 3,
        Mega = 4,
    }
}
