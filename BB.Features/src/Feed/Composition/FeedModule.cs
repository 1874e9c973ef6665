/*
 * Registers the feed-post services: the API client, the Open Graph parameter provider, the post
 * sender and the sharing command, all with the container's default lifetime.
 */
using BB.Features.Composition.Infra;
using BB.Features.Feed.Communication;
using Ioc;

namespace BB.Features.Feed.Composition
{
    internal class FeedModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IFeedpostApi, FeedpostApi>();
            container.Register<IOpenGraphParametersProvider, OpenGraphParametersProvider>();
            container.Register<IFeedpostSender, FacebookFeedpostSender>();
            container.Register<IFeedpostSharingCommand, FeedpostSharingCommand>();
        }
    }
}
