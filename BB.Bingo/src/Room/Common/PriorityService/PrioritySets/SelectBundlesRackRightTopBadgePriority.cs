/*
 * Bundles rack top-right badge priorities with no Default member, running from HiddenObjects at 0
 * to Pvp at 8.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    internal enum SelectBundlesRackRightTopBadgePriority
    {
        HiddenObjects,
        Coloring,
        Blast,
        ScratchCards,
        GemsCard,
        Dice,
        Craft,
        PickCrab,
        Pvp,
    }
}
