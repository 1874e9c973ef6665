/*
 * Registers the side menu panel's path resolver, view and analytics, plus the slots new location
 * tooltip with its settings and show command.
 */
using Ioc;

using BB.Features.Composition.Infra;
using BB.App.Analytics;
using BB.Features.Resources.Dynamic;
using BB.Features.SlotsNewLocation;
using BB.App.Panels.Side.Menu;
using BB.App.Panels.Side.Views;

namespace BB.App.Composition
{
    public class MenuPanelModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // One resolver per authenticated scope, also exposed as the checkpoint assets path
            // provider.
            builder.Register<IMenuPanelPathResolver, MenuPanelPathResolver>()
                .As<ICheckpointAssetsPathProvider>()
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
            builder.Register<IMenuPanelView, MenuPanelView>()
                .ExternallyOwned();

            builder.Register<IMenuPanelAnalytics, MenuPanelAnalytics>();
            builder.Register<ISlotsNewLocationTooltip, SlotsNewLocationTooltip>()
                .ExternallyOwned();
            // The tooltip settings are shared across the whole container.
            builder.Register<ISlotsNewLocationTooltipSettings, SlotsNewLocationTooltipSettings>()
                .SingleInstance();
            builder.Register<IShowSlotsNewLocationTooltipCommand, ShowSlotsNewLocationTooltipCommand>();
        }
    }
}
