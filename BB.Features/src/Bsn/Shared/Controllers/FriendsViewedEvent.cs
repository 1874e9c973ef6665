/*
 * Marker event with one shared instance, Default, because the private constructor blocks new
 * instances.
 */
using BB.Controllers;

namespace BB.Features.Bsn.Shared.Controllers
{
    public class FriendsViewedEvent : IEvent
    {
        public static readonly FriendsViewedEvent Default = new FriendsViewedEvent();

        private FriendsViewedEvent()
        {
        }
    }
}
