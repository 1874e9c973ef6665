/*
 * Event sources for a session close, carrying a Reason, and for social login requests, carrying
 * LoginData.
 */
using BB.Features.Communication.Authentication;
using Core.Events;

namespace BB.Features.Session;

public interface ISessionEventAggregator
{
    EventSource<Reason> CloseSession { get; }

    EventSource<LoginData> SocialLoginRequested { get; }
}
