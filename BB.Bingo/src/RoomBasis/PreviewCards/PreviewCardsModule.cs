/*
 * Registers the preview-cards feature with the container in two stages. Load registers three
 * things: a module bootstrapper tied to LoadAtBootstrap, the info provider (one per "Bingo"
 * lifetime scope, exposed also as a module collector) and the data converter. LoadAtBootstrap runs
 * later through that bootstrapper. It adds the module controller and its factory, the views and
 * view factories, and a priority-resolved controller-factory slot whose default entry builds
 * PreviewCardsController.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreviewCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.PreviewCards
{
    internal class PreviewCardsModule: ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped as a composition module and passed to the bootstrapper,
            // so its registrations run at bootstrap and not during Load.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPreviewCardsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));
            
            builder.Register<PreviewCardsInfoProvider>()
                .As<IPreviewCardsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IPreviewCardsDataConverter, PreviewCardsDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<PreviewCardsModuleController>();
            
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<PreviewCardsModuleController, IPreviewCardsInfoProvider>>();
            
            builder.Register<IPreviewCardsPathResolver, PreviewCardsPathResolver>();
            
            // Resolution of IPreviewCardControllerFactory is keyed by this name, which the default
            // factory below and the module controller's priority item also use; all three must
            // match.
            builder.RegisterWithResolveByPriority<IPreviewCardControllerFactory, PreviewCardControllerFactoryPriority>("PreviewCardControllerFactory");
            
            // Externally owned views are not disposed by the container; PreviewCardsController
            // disposes them itself.
            builder.Register<IPreviewCardsSwitcherView, PreviewCardsSwitcherView>()
                .ExternallyOwned();
            
            builder.Register<IPreviewCardView, PreviewCardView>()
                .ExternallyOwned();
            
            builder.Register<IPreviewCardCellComponent, PreviewCardCellComponent>();
            
            builder.Register<IPreviewCardViewsFactory, PreviewCardViewsFactory>();

            builder.RegisterByPriority<IPreviewCardControllerFactory,PreviewCardControllerFactory<PreviewCardsController>,
                PreviewCardControllerFactoryPriority>("PreviewCardControllerFactory",PreviewCardControllerFactoryPriority.Default);
                
            // The layout argument is resolved by the name "BingoRoomLayout".
            builder.RegisterController<PreviewCardsController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
        }
    }
}
