/*
 * Registers the login rewards services, views, controller and check-updates processor with the
 * container.
 */
using BB.Features.Composition.Infra;
using BB.Features.Communication;
using BB.Features.LoginRewards.Common;
using BB.Features.LoginRewards.Infra;
using BB.Features.LoginRewards.Views;
using Ioc;

namespace BB.Features.LoginRewards
{
    public class LoginRewardsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<ILoginRewardsResourcesPathResolver, LoginRewardsResourcesPathResolver>();
            builder.Register<IHandleLoginRewardsCommand, HandleLoginRewardsCommand>();
            builder.Register<ILoginRewardsViewsFactory, LoginRewardsViewsFactory>();
            builder.Register<ILoginRewardsCreditsAnimator, LoginRewardsCreditsAnimator>();
            builder.Register<ILoginRewardsPowerupsAnimator, LoginRewardsPowerupsAnimator>();

            // The three view types are externally owned, so the controller disposes the views it
            // holds itself, in OnStop.
            builder
                .Register<ILoginRewardsView, LoginRewardsView>()
                .ExternallyOwned();

            builder
                .Register<ILoginRewardFlyView, LoginRewardFlyView>()
                .ExternallyOwned();

            builder
                .Register<ILoginRewardsWidgetStarsView, LoginRewardsWidgetStarsView>()
                .ExternallyOwned();

            builder.RegisterController<LoginRewardsController>();

            // One registration exposed under both interfaces and shared per lifetime scope tagged
            // Authenticated. The instance that processes check-updates responses is therefore the
            // same one that raises the rewards event in that scope.
            builder
                .Register<LoginRewardsProcessor>()
                .As<ICheckUpdatesResponseProcessor>()
                .As<ILoginRewardsEventProducer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
