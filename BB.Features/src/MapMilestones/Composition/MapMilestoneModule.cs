/*
 * Registers the map milestone feature with the container: its server API, commands, data facades,
 * controllers, popups and views, analytics, tutorial parts and reward animators. Most services use
 * plain registrations. The update processor and the view model provider live once per lifetime
 * scope tagged "Authenticated", the event aggregator is a single instance, and many views and
 * popups are externally owned. Widget animators are wired by key, each getting the flight animator
 * named by its type through the helper at the end.
 */
using BB.Features.Infra;
using BB.Features.MapMilestones.Animators;
using BB.Features.MapMilestones.Commands;
using BB.Features.MapMilestones.Communication;
using BB.Features.MapMilestones.Controllers;
using BB.Features.MapMilestones.Popups;
using BB.Features.MapMilestones.Tutorials;
using BB.Features.MapMilestones.Views;
using BB.Features.MapMilestones.Composition;
using Ioc;
using BB.Features.Composition.Infra;
using BB.Features.MapMilestones.Analytics;
using BB.Features.MapMilestones.Converters;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Tutorials.Steps;

namespace BB.Features.MapMilestones.Composition
{
    internal class MapMilestoneModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IMapMilestoneApi, MapMilestoneApi>();

            builder.Register<IMapMilestoneFeatureSettings, Infrastructure.MapMilestoneFeatureSettings>();

            // One processor per "Authenticated" scope serves both IMapMilestoneEventDispatcher and
            // IMapMilestoneEventProducer. CompleteMilestone calls from the collect command
            // therefore reach the same object that produces milestone events in that scope.
            builder.Register<MapMilestoneDataUpdateProcessor>()
                .As<IMapMilestoneEventDispatcher>()
                .As<IMapMilestoneEventProducer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<MapMilestoneDataUpdateProcessor>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .As<IMapMilestoneEventDispatcher>()
                .As<IMapMilestoneEventProducer>();
            builder.Register<IOpenMapMilestoneCommand, OpenMapMilestoneCommand>();
            builder.Register<IOpenMapMilestoneInfoCommand, OpenMapMilestoneInfoCommand>();
            builder.Register<IShowMapMilestoneObjectiveCompletedCommand, ShowMapMilestoneObjectiveCompletedCommand>();
            builder.Register<ICollectMapMilestoneCommand, CollectMapMilestoneCommand>();
            builder.Register<IMarkObjectivesAsViewedCommand, MarkObjectivesAsViewedCommand>();

            builder.Register<IMapMilestoneDataProvider, MapMilestoneDataProvider>();
            // Both the single-milestone facade and the facade over all milestones are registered.
            // The viewed-marking command takes a Func<int, IMapMilestoneFacade> to make one per
            // milestone id.
            builder.Register<IMapMilestoneFacade, MapMilestoneFacade>();
            builder.Register<IMapMilestonesDataFacade, MapMilestonesDataFacade>();

            builder.Register<IMapMilestoneTutorialFacade, MapMilestoneTutorialFacade>();

            builder.RegisterController<MapMilestoneController>();
            builder.RegisterController<MapMilestoneProgressController>();
            builder.RegisterController<MapMilestoneObjectivesController>();
            builder.RegisterController<MapMilestoneLockedController>();
            builder.RegisterController<MapMilestoneDailyBonusController>();

            // A single aggregator is shared across every scope of the container.
            builder.Register<MapMilestoneEventAggregator>().SingleInstance();
            
            builder.Register<IMapMilestoneViewsFactory, MapMilestoneViewsFactory>();
            builder.Register<IMapMilestoneObjectiveViewModelFactory, MapMilestoneObjectiveViewModelFactory>();
            // The container leaves disposal of externally owned components to the code that uses
            // them.
            builder.Register<IMapMilestoneLockedPopup, MapMilestoneLockedPopup>().ExternallyOwned();
            builder.Register<IMapMilestonePopup, MapMilestonePopup>().ExternallyOwned();
            
            builder.Register<IMapMilestoneGrandRewardView, MapMilestoneGrandRewardView>().ExternallyOwned();
            builder.Register<CityStarsProgressTemplateView>().ExternallyOwned();
            builder.Register<ComingSoonTemplateView>().ExternallyOwned();
            builder.Register<CityStarsProgressSeparatorView>().ExternallyOwned();
            builder.Register<IMapMilestoneObjectiveView, MapMilestoneObjectiveView>().ExternallyOwned();
            builder.Register<IMapMilestoneRewardView, MapMilestoneRewardView>().ExternallyOwned();
            builder.Register<IMapMilestoneProgressSeparatorView, MapMilestoneProgressSeparatorView>().ExternallyOwned();
            builder.Register<IMapMilestoneObjectiveFlyRewardView, MapMilestoneObjectiveFlyRewardView>().ExternallyOwned();
            builder.Register<IMapMilestoneDailyBonusPanelView, MapMilestoneDailyBonusPanelView>().ExternallyOwned();
            builder.Register<IMapMilestoneGrandPrizeLineView, MapMilestoneGrandPrizeLineView>().ExternallyOwned();
            builder.Register<IMapMilestoneInfoPopup, MapMilestoneInfoPopup>().ExternallyOwned();
            builder.Register<IMapMilestoneGroupedRewardsObjectiveTooltip, MapMilestoneGroupedRewardsObjectiveTooltip>().ExternallyOwned();
            builder.RegisterContentView<IMapMilestoneObjectiveCompletedPopup, MapMilestoneObjectiveCompletedPopup>();
            
            builder.Register<IMilestoneProgressViewComponent, MilestoneProgressViewComponent>().ExternallyOwned();

            builder.Register<IMapMilestoneResourcesPathResolver, MapMilestoneResourcesPathResolver>();
            builder.Register<ICityStarsProgressDataModelFactory, CityStarsProgressDataModelFactory>();

            // Two implementations are registered under the same launcher interface.
            builder.Register<IMapPanelFeatureLauncher, MapMilestonesMapPanelFeatureLauncher>();
            builder.Register<IMapPanelFeatureLauncher, MapMilestonesObjectivesMapPanelFeatureLauncher>();

            builder.Register<IMapMilestoneObjectiveCompletedAggregator, MapMilestoneObjectiveCompletedAggregator>();

            builder.Register<IMapMilestoneAnalytics, MapMilestoneAnalytics>();

            // As with the update processor, one view model provider lives per "Authenticated"
            // scope.
            builder.Register<IMapMilestoneViewModelProvider, MapMilestoneViewModelProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Four widget animators get the one-by-one flight animator and the boosts animator
            // gets the single flight animator. All five are registered against
            // IObjectiveWidgetAnimator.
            RegisterAnimatorWithFlyAnimation<ObjectiveCreditsWidgetAnimator, OneByOneRewardFlightAnimator>(builder);
            RegisterAnimatorWithFlyAnimation<ObjectiveCoinsWidgetAnimator, OneByOneRewardFlightAnimator>(builder);
            RegisterAnimatorWithFlyAnimation<ObjectiveDailyWidgetAnimator, OneByOneRewardFlightAnimator>(builder);
            RegisterAnimatorWithFlyAnimation<ObjectivePowerUpWidgetAnimator, OneByOneRewardFlightAnimator>(builder);
            RegisterAnimatorWithFlyAnimation<ObjectiveBoostsWidgetAnimator, SingleRewardFlightAnimator>(builder);

            // The keys come from nameof, and the helper looks them up with typeof(T).Name, so both
            // must yield the same class name. For example, the boosts animator resolves the key
            // "SingleRewardFlightAnimator", which is the registration just below.
            builder.Register<IRewardFlightAnimator, OneByOneRewardFlightAnimator>()
                .Keyed(nameof(OneByOneRewardFlightAnimator));
            builder.Register<IRewardFlightAnimator, SingleRewardFlightAnimator>()
                .Keyed(nameof(SingleRewardFlightAnimator));
            
            builder.Register<ICollectObjectiveRewardsAnimatorFactory, CollectObjectiveRewardsAnimatorFactory>();
            
            builder.RegisterController<MapMilestonePopupTutorialController>();
            builder.Register<MapMilestonePopupTutorialStepsFactory>();
            builder.Register<IMapMilestoneObjectiveTutorialStepFacade, MapMilestoneObjectiveTutorialStepFacade>();
            
            builder.Register<IMapMilestoneGameLinkActionConverter, MapMilestoneGameLinkActionConverter>();

            builder.Register<IDispatchMapMilestoneCompletedObjectiveCommand, DispatchMapMilestoneCompletedObjectiveCommand>();
        }

        /// <summary>
        /// Registers TAnimator as an externally owned IObjectiveWidgetAnimator. Its
        /// IRewardFlightAnimator constructor argument is resolved at resolve time, keyed by the
        /// type name of TFlyAnimationExecutor, so that executor must be registered under a matching
        /// key.
        /// </summary>
        private static void RegisterAnimatorWithFlyAnimation<TAnimator, TFlyAnimationExecutor>(ContainerBuilder builder)
            where TAnimator : IObjectiveWidgetAnimator
            where TFlyAnimationExecutor : IRewardFlightAnimator
        {
            builder.Register<IObjectiveWidgetAnimator, TAnimator>()
                .ExternallyOwned()
                .WithParameter((new CustomParameter(typeof(IRewardFlightAnimator), c => c.ResolveKeyed<IRewardFlightAnimator>(typeof(TFlyAnimationExecutor).Name))));
        }
    }
}
