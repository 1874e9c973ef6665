/*
 * Registers the Chef room module's services with the container: the module controller and its
 * factory, the Chef tip controllers with their event, result and command services, the pre-game
 * BFF badge controller and views, a path resolver, the info provider, the data converter and the
 * round-summary ingredient handling. Nothing is created here. The registrations only decide how
 * later resolves are wired and which instances are shared.
 */
using BB.Assets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Chef.BffBadge;
using BB.Bingo.RoomModules.Chef.Common;
using BB.Bingo.RoomModules.Chef.RoundSummary;
using BB.Bingo.RoomModules.Chef.Tips;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Features.Chef.External.RoomModule.BffBadge;
using BB.Features.Chef.External.RoomModule.BffBadge.Views;
using BB.Features.Chef.External.RoomModule.Common;
using BB.Features.Chef.External.RoomModule.RoundSummary;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips;
using BB.Bingo.Room.Common.Layout;

namespace BB.Bingo.RoomModules.Chef
{
    internal class ChefRoomModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The factory takes both the controller type and IChefInfoProvider, which pairs the
            // module controller with the provider that holds the Chef data.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<ChefRoomModuleController, IChefInfoProvider>>();
            // The controller's IBingoRoomLayoutView dependency is resolved from the registration
            // named "BingoRoomLayout", not by type alone.
            builder.RegisterController<ChefRoomModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IChefBffBadgeView, ChefBffBadgeView>().ExternallyOwned();
            builder.Register<IChefBffBadgeContentView, ChefBffBadgeContentView>().ExternallyOwned();
            builder.Register<IChefBffBadgeViewFactory, ChefBffBadgeViewFactory>();

            builder.RegisterController<ChefTipsController>();

            // One instance is made per lifetime scope tagged "Bingo", so the tip controllers
            // resolved inside one Bingo scope share a single events producer.
            builder.Register<IChefTipsEventsProducer, ChefRoomTipsEventsProducer>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IChefTipResultHandler, ChefRoomTipResultHandler>();
            builder.Register<IShowChefTipCommand, ShowChefRoomTipCommand>();
            builder.RegisterController<ChefRoomGardenTipController>();
            builder.RegisterController<ChefRoomDishTipController>();
            builder.RegisterController<ChefRoomMissionCoolOffTipController>();
            builder.RegisterController<ChefRoomMissionStartedTipController>();
            builder.RegisterController<ChefRoomMissionProgressionTipController>();
            builder.RegisterController<ChefRoomMissionProgressionReadyToCollectTipController>();
            builder.RegisterController<ChefRoomMissionReadyToCollectTipController>();
            builder.RegisterController<ChefRoomMissionNewBasketChaseTipController>();

            builder.RegisterController<ChefPreGameBffBadgeController>();

            // A single registration is exposed under four path-resolver interfaces, so idle,
            // show-animation, pick and summary path lookups all reach ChefPathResolver.
            builder.Register<ChefPathResolver>().As<IModIdlePathResolver>().As<IModShowAnimPathResolver>().As<IModPickPathResolver>().As<IModSummaryPathResolver>();

            // It is also exposed as IModuleCollector so that module collection can fill it.
            // Because it is shared per "Bingo" scope, other resolves in that scope see the
            // collected data.
            builder.Register<IChefInfoProvider, ChefInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IChefDataConverter, ChefDataConverter>();

            builder.Register<IRoundSummaryCollectItemsHandler, ChefCollectItemsHandler>();

            builder.Register<IChefIngredientsView, ChefIngredientsView>().ExternallyOwned();
            builder.Register<IChefIngredientSummaryView, ChefIngredientSummaryView>().ExternallyOwned();
            builder.Register<IRoundSummaryChefIngredientRewardsFactory, RoundSummaryChefIngredientRewardsFactory>();
        }
    }
}
