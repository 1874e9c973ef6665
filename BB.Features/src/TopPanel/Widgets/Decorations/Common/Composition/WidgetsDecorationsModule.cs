/*
 * Registers the widget decoration services. A single WidgetsDecorationsProvider per Authenticated
 * scope is exposed both as the decorations provider and as the request collector for
 * WidgetsDecorationsDto, so both interfaces reach the same instance in that scope. The converter,
 * timer controller, view component, badge path resolver and badge view factory are registered
 * plainly. Badge views and carousel presenters are marked externally owned, so their disposal is
 * left to whoever creates them rather than the container.
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Composition
{
    using BB.Features.Communication;
    using BB.Features.Composition.Infra;
    using BB.Features.Resources;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Badges;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Views;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Converters;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
    using Ioc;

    internal class WidgetsDecorationsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<WidgetsDecorationsProvider>().As<IWidgetsDecorationsProvider>().As<IRequestCollector<Communication.WidgetsDecorationsDto>>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            builder.Register<IWidgetsDecorationsConverter, WidgetsDecorationsConverter>();
            builder.RegisterController<DecorationTimerController>();
            builder.Register<IWidgetDecorationViewComponent, WidgetDecorationViewComponent>();
            builder.Register<IBadgeView, BadgeView>().ExternallyOwned();
            builder.Register<IDecorationBadgePathResolver, DecorationBadgePathResolver>();
            builder.Register<IDecorationBadgeViewFactory, DecorationBadgeViewFactory>();
            builder.Register<IWidgetDecorationCarouselPresenter, WidgetDecorationCarouselPresenter>().ExternallyOwned();
        }
    }
}
