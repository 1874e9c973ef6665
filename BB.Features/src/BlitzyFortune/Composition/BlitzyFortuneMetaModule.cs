/*
 * Registers the feature's path resolvers, bootstrapper, controllers, communication services, views
 * and animation helpers in the container builder. It then lets each submodule from
 * BlitzyFortuneModules add its own registrations. Many registrations are bound to the
 * "BlitzyFortune.Scope" lifetime-scope tag, and consumers resolved inside that scope share those
 * instances. The reward-description text creator is decorated so that feature-specific text can
 * wrap the base behaviour.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Controllers;
using BB.Features.BlitzyFortune.Modules;
using BB.Features.BlitzyFortune.Views;
using BB.Features.Composition.Infra;
using BB.Features.Rewards;
using BB.Utils;
using Ioc;

namespace BB.Features.BlitzyFortune.Composition
{
    internal class BlitzyFortuneMetaModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // Both path resolvers are also exposed as IBlitzyFortuneBundleIdProvider, so that
            // service ends up with two registrations.
            container
                .Register<BlitzyFortuneMainPathResolver>()
                .As<IBlitzyFortuneMainPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();

            container
                .Register<BlitzyFortuneInstructionsPathResolver>()
                .As<IBlitzyFortuneInstructionsPathResolver>()
                .As<IBlitzyFortuneBundleIdProvider>();
            
            container.Register<IBlitzyFortuneBootstrapper, BlitzyFortuneBootstrapper>();
            container.RegisterController<BlitzyFortuneController>();
            container.RegisterController<BlitzyFortuneTutorialController>();

            container.Register<Communication.IBlitzyFortuneCommunicationService, Communication.BlitzyFortuneCommunicationService>();
            container.Register<Communication.IBlitzyFortuneAnalytics, Communication.BlitzyFortuneAnalytics>();
            container.Register<Communication.IBlitzyFortuneApi, Communication.BlitzyFortuneApi>();
            container.Register<Communication.Model.IBlitzyFortuneConverter, Communication.Model.BlitzyFortuneConverter>();

            container.Register<IBlitzyFortuneResourcesPreloader, BlitzyFortuneResourcesPreloader>();
            container.Register<IBlitzyFortuneViewFactory, BlitzyFortuneViewFactory>();
            // The rules view, main view and daily credits widget view are marked ExternallyOwned,
            // unlike the other registrations here.
            container.Register<Views.IBlitzyFortuneRulesView, Views.BlitzyFortuneRulesView>().ExternallyOwned();
            container.Register<Views.IBlitzyFortuneView, Views.BlitzyFortuneView>().ExternallyOwned();
            container.Register<Modules.DailyCreditsWidget.Views.IDailyCreditsWidgetView, Modules.DailyCreditsWidget.Views.DailyCreditsWidgetView>().ExternallyOwned();
            // The animator, highlighter and top-layer manager use the "BlitzyFortune.Scope" tag,
            // so these instances are shared by everything resolved in that scope.
            container.Register<Views.Animations.IBlitzyFortuneAnimator, Views.Animations.BlitzyFortuneAnimator>().InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");

            container.Register<Views.Animations.IHighlightedSceneHolder, Views.Animations.HighlightedSceneHolder>();
            container.Register<Views.Animations.IBlitzyFortuneSceneHighlighter, Views.Animations.BlitzyFortuneSceneHighlighter>().InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");

            container.Register<Views.Common.IBlitzyFortuneTopLayerManager, Views.Common.BlitzyFortuneTopLayerManager>().InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");

            container.Register<IBlitzyFortuneContext, BlitzyFortuneContext>()
                .InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");
            
            // The event aggregator is registered as its concrete type only, and one instance is
            // kept per feature scope.
            container.Register<BlitzyFortuneEventAggregator>()
                .InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");

            // A single registration exposes BlitzyFortuneContext as both the context and the skin
            // provider, so both interfaces resolve to one instance in a scope.
            container.Register<BlitzyFortuneContext>()
                .As<IBlitzyFortuneContext>()
                .As<IBlitzyFortuneSkinProvider>()
                .InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");
            
            container.Register<BB.Features.BlitzyFortune.Common.IBlitzyFortuneEliteStateHolder,
                    BB.Features.BlitzyFortune.Common.BlitzyFortuneEliteStateHolder>()
                .InstancePerMatchingLifetimeScope("BlitzyFortune.Scope");
            
            // This wraps whatever IRewardDescriptionTextCreator is otherwise resolved, rather than
            // replacing it.
            container.RegisterDecorator<IRewardDescriptionTextCreator, BlitzyFortuneRewardDescriptionTextCreatorDecorator>();

            // A new BlitzyFortuneModules is built here, and each of its modules loads into the
            // same builder after the registrations above.
            new BlitzyFortuneModules().Modules.ForEach(m => m.Load(container));
        }
    }
}
