/*
 * Empty event type with no data, just a signal.
 */
using BB.Controllers;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public class GetFriendsV2OperationClosedEvent : IEvent { }
}
