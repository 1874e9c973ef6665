/*
 * Registers the save-up game services with the container. These are the open command, navigation
 * handling, the map panel launcher, the check-updates processor, model conversion, the three popup
 * views, local-scope opening and settings. It then loads the elite widget module into the same
 * builder.
 */
using BB.Controllers;
using BB.Features.SaveUpGame.Commands;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Composition;
using BB.Features.SaveUpGame.Common.Resources.Views.Popups;
using Ioc;

namespace BB.Features.SaveUpGame.Composition
{
    internal class SaveUpGameModule : BB.Features.Composition.Infra.ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // One command instance is shared within each lifetime scope tagged Authenticated.
            builder.Register<IOpenSaveUpGameCommand, OpenSaveUpGameCommand>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<ISaveUpGameNavigationHandler, SaveUpGameNavigationHandler>();

            builder.Register<BB.Features.Infra.IMapPanelFeatureLauncher, SaveUpGameMapPanelFeatureLauncher>();

            builder.Register<BB.Features.Communication.ICheckUpdatesResponseProcessor, SaveUpCheckUpdateProcessor>();

            builder.Register<ISaveUpDataModelConverter, SaveUpDataModelConverter>();

            // The popup views are registered as externally owned, which leaves their disposal
            // outside the container.
            builder.Register<ISaveUpStaticPopupView, SaveUpStaticPopupView>()
                .ExternallyOwned();
            builder.Register<ISaveUpAnimPopupView, SaveUpAnimPopupView>()
                .ExternallyOwned();
            builder.Register<ISaveUpAutoHidablePopupView, SaveUpAutoHidablePopupView>()
                .ExternallyOwned();

            builder.Register<ISaveUpOpenLocalScopeCommand, SaveUpOpenLocalScopeCommand>();

            builder.Register<ISaveUpSettings, SaveUpSettings>();

            new SaveUpEliteWidgetModule()
                .Load(builder);
        }
    }
}
