/*
 * Internal settings contract that gives an Enabled flag and a default invite-friends link string.
 */
namespace BB.Features.LinkTrackerService
{
    internal interface ILinkTrackerSettings
    {
        bool Enabled { get; }
        string DefaultInviteFriendsLink { get; }
    }
}
