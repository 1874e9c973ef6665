/*
 * Buy card indicator badge priorities with no Default member, so HiddenObjects takes 0 and is also
 * the default value, while Pvp is 12.
 */
namespace BB.Bingo.Room.Common.PriorityService.PrioritySets
{
    internal enum BuyCardIndicatorBadgePriority
    {
        HiddenObjects,
        Coloring,
        Blast,
        ScratchCards,
        DiceMeta,
        Hammer,
        GemsCards,
        Dice,
        PickPack,
        Doors,
        Craft,
        PickCrab,
        Pvp,
    }
}
