/*
 * Registers the PvP feature's services with the container, binding each interface to its PvP
 * implementation. Most are plain registrations, but the event dispatcher, the messaging event
 * aggregator and the dock item storage are tied to the "Authenticated" matching lifetime scope.
 * Those three are therefore shared within one authenticated scope. The dock-related block plugs
 * PvP into the featured docks system through that system's own interfaces: a cache updater, an
 * auth-scope initializer and a dock icon wrapper keyed by item type.
 */
using BB.EventBus;
using BB.EventBus.Subjects;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Infra;
using BB.Features.Pvp.Common;
using BB.Features.Pvp.Commands;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Controllers;
using BB.Features.Pvp.Core.Factories;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Factories;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Views;
using BB.Features.Pvp.Duel.Views.Popups;
using BB.Features.Pvp.FeaturedDock.Communication.Converters;
using BB.Features.Pvp.FeaturedDock.Communication.Dtos;
using BB.Features.Pvp.FeaturedDock.Services;
using BB.Features.Pvp.FeaturedDock.Views;
using BB.Features.Pvp.Logging;
using BB.Flows.Units;
using Ioc;
using IXTALOR.Matching;
using Environment = BB.Environment;

namespace BB.Features.Pvp.Composition
{
    internal class PvpCompositionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The controller goes through RegisterController rather than Register, unlike every
            // other type here.
            builder.RegisterController<PvpController>();
            builder.Register<IMapPanelFeatureLauncher, PvpMapPanelFeatureLauncher>();
            builder.Register<IOpenPvpCommand, OpenPvpCommand>();
            builder.Register<IPvpBuyTicketsCommand, PvpBuyTicketsCommand>();
            // Registered as its concrete type only, so consumers must depend on
            // PvpShowingBehaviorFactory itself, not an interface.
            builder.Register<PvpShowingBehaviorFactory>().AsSelf();
            builder.Register<IPvpPathResolver, PvpPathResolver>();
            builder.Register<IPvpViewsFactory, PvpViewsFactory>();
            builder.Register<IPvpCommunicationService, PvpCommunicationService>();
            builder.Register<IPvpApi,  PvpApi>();
            // Resolving outside a scope tagged "Authenticated" does not yield this shared
            // instance, so consumers must live under that scope.
            builder.Register<IPvpEventDispatcher, PvpEventDispatcher>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IPvpRewardViewsFactory, PvpRewardViewsFactory>();
            builder.Register<IPvpMessagingEventAggregator, PvpMessagingEventAggregator>().InstancePerMatchingLifetimeScope("Authenticated");
            
            builder.Register<IPvpFeatureDockItemConverter, PvpFeatureDockItemConverter>();
            builder.Register<IPvpFeatureDockBadgeProcessor, PvpFeatureDockBadgeProcessor>();
            // Exposed only through the featured docks' general updater interface, so the dock
            // system picks it up alongside other updaters.
            builder.Register<IFeaturedDocksDtoCacheUpdater, PvpFeatureDockDtoCacheUpdater>();
            // The dock item processor is reachable only as an IAuthScopeInitializer, so it is used
            // through that initialization contract, not injected by its own type.
            builder.Register<IAuthScopeInitializer, PvpFeatureDockItemProcessor>();
            
            builder.Register<IPvpFeatureDockItemStorage, PvpFeatureDockItemStorage>()
                .InstancePerMatchingLifetimeScope("Authenticated");
                
            // Keyed by ItemType.Pvp so a lookup of the icon wrapper for PvP dock items resolves
            // this implementation, and marked externally owned like the dock view below.
            builder.Register<IDockIconWrapper, PvpDockIconWrapper>()
                .Keyed(ItemType.Pvp)
                .ExternallyOwned();
            builder.Register<IPvpDockView, PvpDockView>().ExternallyOwned();
        }
    }
}
