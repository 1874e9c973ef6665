/*
 * Tooltip indexes shared by the steps factory, which turns them into names such as
 * "friends_tutorial_5", and the overlay, which builds ids such as "scale_pbar_step_5".
 */
namespace BB.App.Tutorial.Common.Friends.Bsn
{
    internal static class MapFriendsTutorialTooltipIds
    {
        public static readonly int Welcome = 1;
        public static readonly int FriendWithAnyone = 2;
        public static readonly int ClickFriendCenter = 3;
        public static readonly int ClickFriendRequests = 4;
        public static readonly int AcceptFriendship = 5;
        public static readonly int CheckGiftCenter = 6;
        public static readonly int SearchFriends = 7;
    }
}
