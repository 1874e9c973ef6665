/*
 * Wires up deep links. The handler and the cleaner are registered once per lifetime scope tagged
 * Authenticated, so each authenticated scope gets its own pair. Scene, incentive and external URL
 * links each get a parser and a processor, registered under shared interfaces that the handler
 * receives as arrays. The incentive API, converter, result processor, error handler controller,
 * gifted-item message resolver and gift-not-sent view are registered alongside them.
 */
using BB.Features.Composition.Infra;
using BB.Features.DeepLinks.Common;
using BB.Features.DeepLinks.ExternalUrl;
using BB.Features.DeepLinks.Incentives;
using BB.Features.DeepLinks.Incentives.Api;
using BB.Features.DeepLinks.Incentives.Api.Converters;
using BB.Features.DeepLinks.Incentives.Views;
using BB.Features.DeepLinks.Scenes;
using Ioc;

namespace BB.Features.DeepLinks.Composition
{
    public class DeepLinksModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IDeepLinksHandler, DeepLinksHandler>()
                     .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<DeepLinksCleaner>()
                     .As<IAuthScopeInitializer>()
                     .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IDeepLinkParser, SceneLinkParser>();
            container.Register<IDeepLinkParser, IncentiveLinkParser>();
            container.Register<IDeepLinkParser, ExternalUrlParser>();

            container.Register<IDeepLinkProcessor, SceneLinkProcessor>();
            container.Register<IDeepLinkProcessor, IncentiveLinkProcessor>();
            container.Register<IDeepLinkProcessor, ExternalUrlProcessor>();

            container.Register<IIncentiveApi, IncentiveApi>();
            container.RegisterController<IncentiveErrorHandlerController>();
            container.Register<IIncentiveConverter, IncentiveConverter>();
            container.Register<IIncentiveResultProcessor, IncentiveResultProcessor>();
            container.Register<IIncentiveGiftedItemMessageResolver, IncentiveGiftedItemMessageResolver>();
            container.RegisterContentView<IGiftNotSentView, GiftNotSentView>();
        }
    }
}
