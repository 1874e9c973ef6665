/*
 * Holds the shared session-close and social-login event sources, created once in the constructor,
 * which other code raises and subscribes to.
 */
using Core.Events;
using BB.Features.Communication.Authentication;

namespace BB.Features.Session
{
    public class SessionEventAggregator : ISessionEventAggregator
    {
        public SessionEventAggregator()
        {
            CloseSession = new EventSource<Reason>();
            SocialLoginRequested = new EventSource<LoginData>();
        }

        public EventSource<Reason> CloseSession { get; }
        public EventSource<LoginData> SocialLoginRequested { get; }
    }
}
