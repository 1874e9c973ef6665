/*
 * Fixed integer counts for laying out friends in rows, including how many rows are visible.
 */
namespace BB.Features.InviteFriends
{
    class Constants
    {
        public const int FriendsPerRow = 8;
        public const int FsFriendsPerRow = 6;
        public const int VisibleFriendsRows = 2;
    }
}
