/*
 * Holds two event sources, created once in the constructor: LinkAccount carries LinkAccountData
 * and AccountLinked carries an OAuthType. Both properties are getter-only, so the same instances
 * last for the aggregator's lifetime.
 */
using BB.Features.Communication.Authentication.Model;
using Core.Events;

namespace BB.Features.Communication.Authentication.LinkAccount
{
    public class LinkAccountEventAggregator : ILinkAccountEventAggregator
    {
        public EventSource<LinkAccountData> LinkAccount { get; }
        public EventSource<OAuthType> AccountLinked { get; }

        public LinkAccountEventAggregator()
        {
            LinkAccount = new EventSource<LinkAccountData>();
            AccountLinked = new EventSource<OAuthType>();
        }
    }
}
