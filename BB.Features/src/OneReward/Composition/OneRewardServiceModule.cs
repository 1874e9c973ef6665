/*
 * Registers the reward feature: the settings, a live and a disabled service keyed by a boolean,
 * the widget command, the tier view factory and two content views. Consumers that resolve
 * IOneRewardService or IOneRewardEventDispatcher get the implementation whose key matches the
 * settings' Enabled flag. Most of these registrations live one per "Authenticated" lifetime scope.
 */
namespace BB.Features.OneReward.Composition
{
    using BB.Controllers;
    using BB.Features.Composition.Infra;
    using BB.Features.LoadingMonitoring;
    using BB.Features.OneReward.Views;
    
    using Ioc;
    
    public class OneRewardServiceModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // Registered as itself too, because the delegate registrations below resolve the
            // concrete OneRewardServiceSettings to read Enabled.
            container.Register<IOneRewardInitializationParams, OneRewardServiceSettings>().AsSelf();

            // Key true is the live service, and its thread environment is bound to the game
            // thread.
            container.Register<IOneRewardService, OneRewardService>()
                .WithCoreThreadEnvironment(BB.Environment.Threads.Game)
                .InstancePerMatchingLifetimeScope("Authenticated")
                .As<IOneRewardEventDispatcher>()
                .Keyed(true);

            // Key false is the inert implementation used when the feature is off.
            container.Register<IOneRewardService, DisabledOneRewardService>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .As<IOneRewardEventDispatcher>()
                .Keyed(false);

            // Selects the implementation by Enabled; for example, Enabled false resolves
            // DisabledOneRewardService.
            container.RegisterDelegate(
                    c => c.ResolveKeyed<IOneRewardService>(c.Resolve<OneRewardServiceSettings>().Enabled))
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Applies the same selection to the dispatcher interface, so both interfaces follow
            // the same flag.
            container.RegisterDelegate(
                    c => c.ResolveKeyed<IOneRewardEventDispatcher>(
                        c.Resolve<OneRewardServiceSettings>().Enabled))
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IOpenOneRewardWidgetCommand, OpenOneRewardWidgetCommand>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IOneRewardTierViewFactory, OneRewardTierViewFactory>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.RegisterContentView<IOneRewardTierView, OneRewardTierView>();
            container.RegisterContentView<IOneRewardTierWithTextView, OneRewardTierWithTextView>();
        }
    }
}
