/*
 * Wires the hidden objects feature into the container: communication, shared factories, game data,
 * the saga and level game modes, the featured dock icon, the finish command, tutorial, narrative
 * and analytics. Most services are registered with no lifetime setting. The data context and the
 * event aggregator are instead shared once per scope tagged "Authenticated", so every consumer in
 * that scope sees the same game state. Views are marked externally owned, which leaves their
 * disposal to whoever obtains them. The scoped meta module is only registered here, keyed by game
 * type, not loaded.
 */
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Feed;
using BB.Features.HiddenObjects.Common;
using BB.Features.HiddenObjects.Common.Communication;
using BB.Features.HiddenObjects.Common.Communication.Analytics;
using BB.Features.HiddenObjects.Common.Factories;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Common.Utils;
using BB.Features.HiddenObjects.FeaturedDocks;
using BB.Features.HiddenObjects.Minigame.Level;
using BB.Features.HiddenObjects.Minigame.Level.Commands;
using BB.Features.HiddenObjects.Minigame.Level.Common.Animations;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Features.HiddenObjects.Minigame.Saga;
using BB.Features.HiddenObjects.Minigame.Saga.Common;
using BB.Features.HiddenObjects.Minigame.Saga.Components;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.HiddenObjects.Narrative;
using BB.Features.HiddenObjects.Narrative.Common.StyleConfig;
using BB.Features.HiddenObjects.Narrative.Views;
using BB.Features.HiddenObjects.Tutorial;
using BB.Features.HiddenObjects.Tutorial.Common;
using BB.Features.HiddenObjects.Tutorial.Views;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Features.Utils.Showing;
using Ioc;

namespace BB.Features.HiddenObjects.Composition
{
    internal class HiddenObjectsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // The key SaveUpGameType.HiddenObjects lets code that looks up scoped modules by game
            // type get this meta module; its Load is not called from this method.
            builder
                .Register<IScopedCompositionModule, HiddenObjectsMetaModule>()
                .Keyed(SaveUpGameType.HiddenObjects);

            // Communication layer
            builder.Register<IHiddenObjectsApi, HiddenObjectsApi>();
            builder.Register<IHiddenObjectsCommunicationService, HiddenObjectsCommunicationService>();
            builder.Register<IHiddenObjectsConverter, HiddenObjectsConverter>();

            // Common game requirements

            builder.Register<IHiddenObjectsUnitsFactory, HiddenObjectsUnitsFactory>()
                .WithResolveNamedParameter(typeof(Monosyne.IFramePulse), "FramePulse");

            builder.Register<IHiddenObjectsPathResolver, HiddenObjectsPathResolver>();

            builder.Register<IHiddenObjectsViewFactory, HiddenObjectsViewFactory>();

            builder.Register<IHiddenObjectsRewardViewFactory, HiddenObjectsRewardViewFactory>();

            // Game data
            builder.Register<HiddenObjectsDataContext>()
                .As<IHiddenObjectsDataUpdater>()
                .As<IHiddenObjectsDataProvider>()
                .As<IHiddenObjectsEventDispatcher>()
                .As<ISaveUpCheckUpdateProcessor>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The data context above is one component exposed as four interfaces, so within one
            // Authenticated scope the updater, provider, event dispatcher and check-update
            // processor are the same instance; the event aggregator gets the same per-scope
            // lifetime.
            builder.Register<HiddenObjectsEventAggregator>()
                .AsSelf()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Saga game mode

            builder.RegisterController<HiddenObjectsSagaController>();
            // Popup and screen views from here on are externally owned, so the container does not
            // dispose them; the owner must, as HiddenObjectsLevelFinishCommand does with a using
            // block around the complete popup.
            builder.Register<IHiddenObjectsSagaPopupView, HiddenObjectsSagaPopupView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsRefundPopupView, HiddenObjectsRefundPopupView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsCardView, HiddenObjectsCardView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsRulesPopupView, HiddenObjectsRulesPopupView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsSagaCompletePopupView, HiddenObjectsSagaCompletePopupView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsSagaEasterEggPopupView, HiddenObjectsSagaEasterEggPopupView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsBetterWithSoundsPopupView, HiddenObjectsBetterWithSoundsPopupPopupView>()
                .ExternallyOwned();
            // Unlike the views, the cards component and the saga animator keep the container's
            // default ownership.
            builder.Register<IHiddenObjectsSagaCardsComponent, HiddenObjectsSagaCardsComponent>();
            builder.Register<IHiddenObjectsSagaAnimator, HiddenObjectsSagaAnimator>();
            // The binding and the card presenter are concrete types resolved as themselves and,
            // like the views, disposed by their owner.
            builder.Register<SagaCardsDataViewBinding>()
                .ExternallyOwned();
            builder.Register<HiddenObjectsCardPresenter>()
                .ExternallyOwned();

            // Level game mode

            builder.RegisterController<HiddenObjectsLevelController>();
            builder.Register<IHiddenObjectsLevelControlPopupView, HiddenObjectsLevelControlPopupView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsLevelView, HiddenObjectsLevelView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsPenaltyView, HiddenObjectsPenaltyView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsInstantRewardsView, HiddenObjectsInstantRewardsView>()
                .ExternallyOwned();
            builder.Register<Minigame.Level.Common.Animations.IHiddenObjectsLevelAnimator, Minigame.Level.Common.Animations.HiddenObjectsLevelAnimator>();

            builder.RegisterController<HiddenObjectsFeaturedDockIconController>();
            builder.Register<IHiddenObjectsDockView, HiddenObjectsDockView>()
                .ExternallyOwned();
            // Keyed by ItemType.HiddenObjects. HiddenObjectsFeaturedDockIconController casts the
            // wrapper it receives to IHiddenObjectsDockIconWrapper, and that cast only succeeds
            // while this registration supplies HiddenObjectsDockIconWrapper.
            builder.Register<BB.Features.FeaturedDocks.Views.IDockIconWrapper, HiddenObjectsDockIconWrapper>()
                .Keyed(BB.Features.FeaturedDocks.Models.ItemType.HiddenObjects)
                .ExternallyOwned();

            // Commands
            builder.Register<IHiddenObjectsLevelFinishCommand, HiddenObjectsLevelFinishCommand>();

            // The finish command disposes this popup after showing it, which matches its external
            // ownership.
            builder.Register<IHiddenObjectsLevelCompletePopupView, HiddenObjectsLevelCompletePopupView>()
                .ExternallyOwned();

            // Tutorial

            builder.RegisterController<HiddenObjectsTutorialLevelController>();
            builder.RegisterController<HiddenObjectsTutorialSagaController>();
            // The tutorial view is shared by the level and saga tutorial controllers above, each
            // with its own steps factory below.
            builder.Register<IHiddenObjectsTutorialView, HiddenObjectsTutorialView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsTutorialSagaStepsFactory, HiddenObjectsTutorialSagaStepsFactory>();
            builder.Register<IHiddenObjectsTutorialLevelStepsFactory, HiddenObjectsTutorialLevelStepsFactory>();

            // Narrative
            builder.RegisterController<HiddenObjectsNarrativeController>();
            builder.Register<IHiddenObjectsNarrativeView, HiddenObjectsNarrativeView>()
                .ExternallyOwned();
            builder.Register<IHiddenObjectsStyleConfigLoader, HiddenObjectsStyleConfigLoader>();

            // Analytics
            builder.Register<IHiddenObjectsAnalytics, HiddenObjectsAnalytics>();
        }
    }
}
