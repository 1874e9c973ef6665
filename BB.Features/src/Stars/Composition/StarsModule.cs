/*
 * Wires the Stars feature into the IoC container. The view factories, feature settings and
 * progress processor get one instance per "Authenticated" lifetime scope. The content views are
 * registered through RegisterContentView. The animator, API and info factory get the container's
 * default lifetime.
 */
using BB.Features.Composition.Infra;
using BB.Features.Stars.Communication;
using BB.Features.Stars.Views;
using Ioc;

namespace BB.Features.Stars.Composition
{
    public class StarsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One factory per matching "Authenticated" scope, shared by everything resolved inside
            // that scope.
            container.Register<IStarsProgressViewFactory, StarsProgressViewFactory>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IStarsHeaderViewFactory, StarsHeaderViewFactory>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            // AsImplementedInterfaces exposes the settings only through the interfaces
            // StarsFeatureSettings implements, not through the concrete type.
            container.Register<StarsFeatureSettings>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            container.RegisterContentView<IStarsProgressView, StarsProgressView>();
            container.RegisterContentView<IStarMilestoneView, StarMilestoneView>();
            container.RegisterContentView<IStarsProgressLeftElementView, StarsProgressLeftElementView>();
            container.RegisterContentView<IStarsProgressCenterElementView, StarsProgressCenterElementView>();
            container.RegisterContentView<IStarsProgressRightElementView, StarsProgressRightElementView>();
            container.RegisterContentView<IStarsView, StarsView>();
            container.RegisterContentView<IStarsHeaderView, StarsHeaderView>();
            container.RegisterContentView<IStarIndicatorView, StarIndicatorView>();
            
            // A single registration with two As calls, so the dispatcher and producer resolved in
            // one "Authenticated" scope are the same StarsProgressUpdateProcessor instance.
            container.Register<StarsProgressUpdateProcessor>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .As<IStarsProgressEventDispatcher>()
                .As<IStarsProgressEventProducer>();
            
            // No lifetime is given for these registrations, so the container's default lifetime
            // applies.
            container.Register<IStarsExperienceWidgetAnimator, StarsExperienceWidgetAnimator>();

            container.Register<IStarsApi, StarsApi>();
            container.Register<IStarsProgressInfoFactory, StarsProgressInfoFactory>();
        }
    }
}
