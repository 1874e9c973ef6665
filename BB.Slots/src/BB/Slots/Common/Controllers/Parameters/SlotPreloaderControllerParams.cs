/*
 * Holds the join user id and join source that the preloader hands to the room-settings lookup.
 */
namespace BB.Slots.Common.Controllers.Parameters
{
    internal class SlotPreloaderControllerParams
    {
        public string JoinUserId;
        public string JoinSource;
    }
}
