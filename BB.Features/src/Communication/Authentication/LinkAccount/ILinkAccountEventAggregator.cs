/*
 * Two event sources for account linking: one carries the link request data, the other the OAuth
 * type of the account that was linked.
 */
using Core.Events;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication.LinkAccount
{
    public interface ILinkAccountEventAggregator
    {
        EventSource<LinkAccountData> LinkAccount { get; }
        EventSource<OAuthType> AccountLinked { get; }
    }
}
