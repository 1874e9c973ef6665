/*
 * Event carrying a newly chosen avatar frame id; PassportController records it in its result.
 */
using BB.Controllers;

namespace BB.Features.Passport.Events
{
    public class AvatarFrameChangedEvent : IEvent
    {
        public readonly int AvatarFrameId;

        public AvatarFrameChangedEvent(int avatarFrameId)
        {
            AvatarFrameId = avatarFrameId;
        }
    }
}
