/*
 * Registers the room header's services in two stages. At container build it registers a
 * bootstrapper, the info provider and the data converter. Everything else is registered in
 * LoadAtBootstrap, which is handed to the bootstrapper wrapped in a ModuleSource instead of being
 * called here. The info provider is shared within each scope tagged "Bingo", so the
 * IHeaderInfoProvider and IModuleCollector registrations resolve to the same instance there.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.Header
{
    public class HeaderModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper receives LoadAtBootstrap as its ICompositionModule parameter, so
            // the controller, view and command registrations are not made by Load itself.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<Common.IHeaderInfoProvider>>()
                .WithParameter(new TypedParameter(typeof (ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One instance per "Bingo" scope is exposed under both interfaces, so whatever
            // collects module data through IModuleCollector fills the same object that readers
            // query as IHeaderInfoProvider.
            builder.Register<Common.HeaderInfoProvider>()
                .As<Common.IHeaderInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<Common.IHeaderDataConverter, Common.HeaderDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<HeaderModuleController, Common.IHeaderInfoProvider>>();
            builder.RegisterController<HeaderModuleController>();

            builder.Register<Common.IHeaderViewsFactory, Common.HeaderViewsFactory>();

            // The path resolver is shared per "Bingo" scope, like the info provider.
            builder.Register<Common.IHeaderPathResolver, Common.HeaderPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The layout view constructor argument is resolved by the name "BingoRoomLayout", not
            // by type alone; the two stars controllers below use the same named parameter.
            builder.RegisterController<HeaderTable.Regular.RegularHeaderTableController>()
                .WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");

            builder.RegisterController<HeaderTable.Regular.StarsBffWidgetController>()
                .WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");

            // ExternallyOwned views are not disposed by the container; the controllers that obtain
            // them are responsible for their disposal.
            builder.Register<HeaderTable.Common.IHeaderView, HeaderTable.Regular.Views.HeaderView>()
                .ExternallyOwned();

            builder.Register<HeaderTable.Regular.Views.IStarsBffWidgetView, HeaderTable.Regular.Views.StarsBffWidgetView>()
                .ExternallyOwned();

            builder.Register<HeaderTable.RegularWithStars.ToNextCityPopup.Analytics.IToNextCityPopupAnalytics, HeaderTable.RegularWithStars.ToNextCityPopup.Analytics.ToNextCityPopupAnalytics>();
            builder.Register<HeaderTable.RegularWithStars.ToNextCityPopup.IShowToNextCityPopupCommand, HeaderTable.RegularWithStars.ToNextCityPopup.ShowToNextCityPopupCommand>();

            builder.RegisterController<HeaderTable.RegularWithStars.RegularHeaderTableWithStarsController>()
                .WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
            
            builder.RegisterController<HeaderTable.RegularWithStars.StarsHeaderWidgetController>();

            builder.Register<HeaderTable.RegularWithStars.Views.IHeaderWithStarsView, HeaderTable.RegularWithStars.Views.HeaderWithStarsView>()
                .ExternallyOwned();

            // These two are registered as content views rather than plain types; the stars
            // controllers create them through IUiFactory.
            builder.RegisterContentView<HeaderTable.RegularWithStars.Views.IStarsFirstTimeUserExperienceTooltip, HeaderTable.RegularWithStars.Views.StarsFirstTimeUserExperienceTooltip>();
            builder.RegisterContentView<HeaderTable.RegularWithStars.Views.IHeaderWithStarsOverlayView, HeaderTable.RegularWithStars.Views.HeaderWithStarsOverlayView>();

            builder.Register<HeaderTable.RegularWithStars.ToNextCityPopup.Views.IStarsToNextCityPopup, HeaderTable.RegularWithStars.ToNextCityPopup.Views.StarsToNextCityPopup>()
                .ExternallyOwned();
        }
    }
}
