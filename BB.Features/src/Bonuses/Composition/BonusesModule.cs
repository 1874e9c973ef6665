/*
 * Registers the bonus feature's services with the container. The settings and the message
 * processor are bound to the "Authenticated" matching lifetime scope, while the rest use the
 * default lifetime of Register.
 */
using BB.Features.Bonuses.Commands;
using BB.Features.Bonuses.Communication;
using BB.Features.Bonuses.Messaging;
using BB.Features.Bonuses.Models;
using BB.Features.Composition.Infra;
using BB.Features.GiftCenter.Bonuses.Views;
using Ioc;

namespace BB.Features.Bonuses.Composition
{
    public class BonusesModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IBonusServiceApi, BonusServiceApi>();
            builder.Register<IBonusService, BonusService>();
            builder.Register<IBonusConverter, BonusConverter>();
            builder.Register<IBonusImagePathResolver, BonusImagePathResolver>();
            builder.Register<IBonusServiceSettings, BonusServiceSettings>().InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<ICollectBonusErrorHandler, CollectBonusErrorHandler>();

            // BonusProcessor is registered as an auth-scope initializer, and its constructor
            // subscribes to bonus messages.
            builder.Register<IAuthScopeInitializer, BonusProcessor>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
