/*
 * Registers the PvP minigame's services; OpenPvpCommand loads this module into the scope it opens
 * under the name of the Pvp namespace. Lifetimes differ by group: the dynamic config and event
 * logger are one per lifetime scope, the data context and event aggregator one per that named
 * scope, most views are registered ExternallyOwned so their holders dispose them, and the rest use
 * the builder's default. Modules come from PvpModulesList, registered through
 * RegisterForDecorating.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Commands;
using BB.Features.Pvp.Core.Communication.Converters;
using BB.Features.Pvp.Core.Controllers;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Duel.Commands;
using BB.Features.Pvp.Duel.Modules.Cards;
using BB.Features.Pvp.Duel.Modules.DuelFinish;
using BB.Features.Pvp.Duel.Modules.Matching;
using BB.Features.Pvp.Duel.Modules.Powerups;
using BB.Features.Pvp.Logging;
using BB.Features.Pvp.Lobby;
using BB.Features.Pvp.Lobby.Animators;
using BB.Features.Pvp.Lobby.Controllers;
using BB.Features.Pvp.Lobby.Factories;
using BB.Features.Pvp.Lobby.Views;
using BB.Features.Pvp.Rules;
using Ioc;

namespace BB.Features.Pvp.Composition
{
    internal class PvpMinigameCompositionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Controllers.
            builder.RegisterController<PvpModulesController>();
            // The lifecycle, lobby and refund popup controllers are registered beside the modules
            // controller so each can be created inside the PvP scope.
            builder.RegisterController<PvpModuleLifecycleController>();
            builder.RegisterController<PvpLobbyController>();
            builder.RegisterController<PvpRefundPopupController>();

            // General.
            builder.Register<IPvpDynamicConfig, PvpDynamicConfig>().InstancePerLifetimeScope();
            // Bound to the scope named nameof(BB.Features.Pvp), the same name OpenPvpCommand
            // passes to OpenScope, so every component resolved during one PvP opening sees the
            // same data context, including nested scopes below it.
            builder.Register<IPvpDataContext, PvpDataContext>().InstancePerMatchingLifetimeScope(nameof(BB.Features.Pvp));
            // Shares the named-scope lifetime of the data context, so all PvP components in one
            // opening publish and listen through one aggregator.
            builder.Register<PvpEventAggregator>().InstancePerMatchingLifetimeScope(nameof(BB.Features.Pvp));

            // Logging.
            builder.Register<IPvpEventLogger, PvpEventLogger>().InstancePerLifetimeScope();

            // Modules.
            builder.RegisterForDecorating<IPvpModulesList, PvpModulesList>();

            // Load.
            builder.Register<IPvpConverter, PvpConverter>();
            // The assets loader, mandatory bundle provider and mandatory download command cover
            // resources needed before PvP starts, while the lazy loader works from the providers
            // below.
            builder.Register<IPvpAssetsLoader, PvpAssetsLoader>();
            builder.Register<IPvpMandatoryResourcesBundleIdsProvider, PvpMandatoryResourcesBundleIdsProvider>();
            // Five providers share IPvpLazyLoadingResourcesBundleIdsProvider, one each for cards,
            // duel finish, matching, powerups and the duel, so a consumer resolving the whole set
            // gets every module's bundle ids; a new module with lazy resources needs its own
            // registration here.
            builder.Register<IPvpLazyLoadingResourcesBundleIdsProvider, PvpCardsModuleResourcesBundleIdsProvider>();
            builder.Register<IPvpLazyLoadingResourcesBundleIdsProvider, PvpDuelFinishModuleResourcesBundleIdsProvider>();
            builder.Register<IPvpLazyLoadingResourcesBundleIdsProvider, PvpMatchingModuleResourcesBundleIdsProvider>();
            builder.Register<IPvpLazyLoadingResourcesBundleIdsProvider, PvpPowerupsModuleResourcesBundleIdsProvider>();
            builder.Register<IPvpLazyLoadingResourcesBundleIdsProvider, PvpDuelLazyLoadingResourcesBundleIdsProvider>();
            builder.Register<IPvpResourcesLazyLoader, PvpResourcesLazyLoader>();
            builder.Register<IPvpDownloadMandatoryResourcesCommand, PvpDownloadMandatoryResourcesCommand>();

            // Common commands.
            builder.Register<IPvpSetupUserProfileCommand, PvpSetupUserProfileCommand>();

            // Lobby.
            builder.Register<IPvpLobbyViewsFactory, PvpLobbyViewsFactory>();
            // The lobby commands set up the lobby view and show its rules, milestone rewards,
            // event complete and refund popups, with the refund animator used for ticket refunds.
            builder.Register<IPvpSetupLobbyViewCommand, PvpSetupLobbyViewCommand>();
            builder.Register<IPvpShowRulesPopupCommand, PvpShowRulesPopupCommand>();
            builder.Register<IPvpShowMilestoneRewardsPopupCommand, PvpShowMilestoneRewardsPopupCommand>();
            builder.Register<IPvpShowEventCompletePopupCommand, PvpShowEventCompletePopupCommand>();
            builder.Register<IPvpRefundTicketsAnimator, PvpRefundTicketsAnimator>();
            // Refund popup command registered with the default lifetime like the other lobby
            // commands.
            builder.Register<IPvpShowRefundPopupCommand, PvpShowRefundPopupCommand>();
            // Duel.
            builder.Register<IPvpExecuteDuelCommand, PvpExecuteDuelCommand>();

            // Views.
            builder.Register<IPvpPopupView, PvpPopupView>().ExternallyOwned();
            // ExternallyOwned leaves disposal of these views to the code that shows them rather
            // than to the PvP scope.
            builder.Register<IPvpLobbyView, PvpLobbyView>().ExternallyOwned();
            builder.Register<IPvpProgressMilestoneView, PvpProgressMilestoneView>().ExternallyOwned();
            // Unlike the views around it, this component is not ExternallyOwned, so its disposal
            // stays with the container's default ownership.
            builder.Register<IPvpLobbyPersonalProgressComponent, PvpLobbyPersonalProgressComponent>();
            builder.Register<IPvpArenaComponent, PvpArenaComponent>().ExternallyOwned();
            builder.Register<IPvpArenaPaytableComponent, PvpArenaPaytableComponent>().ExternallyOwned();
            builder.Register<IPvpRulesPopupView, PvpRulesPopupView>().ExternallyOwned();
            // The balance component likewise keeps default ownership, unlike the ExternallyOwned
            // views.
            builder.Register<IPvpBalanceComponent, PvpBalanceComponent>();
            builder.Register<IPvpMilestoneRewardsPopupView, PvpMilestoneRewardsPopupView>().ExternallyOwned();
            builder.Register<IPvpEventCompletePopupView, PvpEventCompletePopupView>().ExternallyOwned();
            builder.Register<IPvpEventRecompletePopupView, PvpEventRecompletePopupView>().ExternallyOwned();
            builder.Register<IPvpRefundPopupView, PvpRefundPopupView>().ExternallyOwned();
            builder.Register<IPvpFlyingTicketView, PvpFlyingTicketView>().ExternallyOwned();
            builder.Register<IPvpTicketRefundStarsView, PvpTicketRefundStarsView>().ExternallyOwned();
        }
    }
}
