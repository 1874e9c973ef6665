/*
 * Six rack tabs, numbered from zero in declaration order.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Common {
    public enum PreGameRackTabs {
        SelectBundlesModeRack,
        InfoRack,
        WaitRack,
        EventsDetailsRack,
        NewSegmentRack,
        TutorialRack
    }
}
