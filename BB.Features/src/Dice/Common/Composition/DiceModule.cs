/*
 * Registers the dice feature with the container builder in a single Load call. This covers the
 * meta module for the dice save-up game, path resolvers, dispatcher, API, converter, the feature's
 * setup commands, step-action schedulers, action handlers, animators, view factories and views.
 * Most entries map an interface to a class, and a few classes are registered under their own type.
 * Entries differ in three ways: whether they carry a key, whether they are bound to a lifetime
 * scope, and whether the container owns the instance.
 */
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Actions.CollectDicePoints;
using BB.Features.Dice.Common.Actions.CollectTileRewards;
using BB.Features.Dice.Common.Actions.DoubleDice;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.SideMission;
using BB.Features.Dice.Common.Actions.SurpriseBox;
using BB.Features.Dice.Common.Actions.UpdateRolls;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Scheduling;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication;
using BB.Features.Dice.Communication.Analytics;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Communication.Converters;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Dice.Common.Composition 
{ 
    internal class DiceModule : ICompositionModule 
    { 
        public void Load(ContainerBuilder builder) 
        { 
            // The meta module is registered under the SaveUpGameType.Dice key, so a consumer
            // obtains it by that key rather than as a plain IScopedCompositionModule.
            builder.Register<IScopedCompositionModule, DiceGameMetaModule>().Keyed(SaveUpGameType.Dice);
            builder.Register<IDiceViewsFactory, DiceViewsFactory>();
            builder.Register<IDicePathResolver, DicePathResolver>();
            // Only the dispatcher is bound to the lifetime scope tagged "Authenticated", so all
            // resolutions within one such scope share a single instance.
            builder.Register<IDiceDispatcher, DiceDispatcher>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IDiceApi, DiceApi>();
            builder.Register<IDiceConverter, DiceConverter>();
            builder.Register<IDiceCommunicationService, DiceCommunicationService>();
            builder.Register<IDiceBoardRewardViewFactory, DiceBoardRewardViewFactory>();
            builder.Register<IDiceBoardRewardsPathResolver, DiceBoardRewardsPathResolver>();
            // These commands depend on IDiceMinigameDataFacade, IDiceMinigameDataUpdater,
            // ISetupRewardsComponentCommand and IShowPopupCommand. None of these is registered in
            // this module, so they come from other registrations in the container.
            builder.Register<ICreateAndShowDiceMapPopupCommand, CreateAndShowDiceMapPopupCommand>();
            builder.Register<ISetupOutOfDiceTooltipCommand, SetupOutOfDiceTooltipCommand>();
            builder.Register<ISetupSideMissionsCommand, SetupSideMissionsCommand>();
            // Both schedulers are registered by class with no interface, so consumers depend on
            // SideMissionsStepActionScheduler or DefaultStepActionScheduler directly.
            builder.Register<SideMissionsStepActionScheduler>();
            builder.Register<DefaultStepActionScheduler>();
            builder.Register<IUpdateRollsStepActionHandler, UpdateRollsStepActionHandler>();
            builder.Register<IStartExtraRollActionHandler, StartExtraRollActionHandler>();
            builder.Register<IStopExtraRollActionHandler, StopExtraRollActionHandler>();
            builder.Register<ICollectDoubleDiceActionHandler, CollectDoubleDiceActionHandler>();
            builder.Register<ICollectSurpriseBoxActionHandler, CollectSurpriseBoxActionHandler>();
            builder.Register<ICollectTileRewardsActionHandler, CollectTileRewardsActionHandler>();
            builder.Register<ICollectDicePointsActionHandler, CollectDicePointsActionHandler>();
            builder.Register<IUpdateSideMissionProgressActionHandler, UpdateSideMissionProgressActionHandler>();
            builder.Register<ICompleteSideMissionActionHandler, CompleteSideMissionActionHandler>();
            builder.Register<IDoubleDiceRewardAnimator, DoubleDiceRewardAnimator>();
            builder.Register<IDiceRollAnimator, DiceRollAnimator>();
            builder.Register<IProgressBarAnimator, ProgressBarAnimator>();
            builder.Register<ICollectSurpriseBoxAnimator, CollectSurpriseBoxAnimator>();
            builder.Register<ITileRewardAnimator, TileRewardAnimator>();
            builder.Register<ICollectDicePointsAnimator, CollectDicePointsAnimator>();
            builder.Register<IDiceCreditsAnimator, DiceCreditsAnimator>();
            builder.Register<ISideMissionAnimator, SideMissionAnimator>();        
            // AsSelf registers the showing-behavior factory under its own class type.
            builder.Register<DiceShowingBehaviorFactory>().AsSelf(); 
            // From here the view types are ExternallyOwned: the container does not dispose them,
            // so the code holding one disposes it. The tooltip setup does this when cancellation
            // arrives after creation, and the map popup command does it in its finally block.
            builder.Register<IOutOfDiceTooltip, OutOfDiceTooltip>().ExternallyOwned(); 
            builder.Register<IDiceRulesPopupView, DiceRulesPopupView>().ExternallyOwned(); 
            builder.Register<DicePointsAnimRewardView>().AsSelf().ExternallyOwned(); 
            builder.Register<IFlyAnimRewardView, FlyAnimRewardView>().ExternallyOwned(); 
            builder.Register<IThrowingDiceView, ThrowingDiceView>().ExternallyOwned(); 
            builder.Register<IThrowingExtraDiceView, ThrowingExtraDiceView>().ExternallyOwned(); 
            builder.Register<IAnimRewardView, AnimRewardView>().ExternallyOwned(); 
            builder.Register<IDiceAnimView, DiceAnimView>().ExternallyOwned(); 
            // Unlike the view types around it, the minigame views factory is not marked
            // ExternallyOwned.
            builder.Register<IDiceMinigameViewsFactory, DiceMinigameViewsFactory>(); 
            builder.Register<IDiceDockView, DiceDockView>().ExternallyOwned(); 
            builder.Register<IDiceCollectItemsPopup, DiceCollectItemsPopup>().ExternallyOwned(); 
            builder.Register<IRewardBackgroundView, RewardBackgroundView>().ExternallyOwned(); 
            builder.Register<IBoardPowerUpView, BoardPowerUpView>().ExternallyOwned(); 
            builder.Register<ISurpriseBoxAnimRewardView, SurpriseBoxAnimRewardView>().ExternallyOwned(); 
            builder.Register<ISideMissionFlyRewardView, SideMissionFlyRewardView>().ExternallyOwned(); 
            builder.Register<ISideMissionRewardsPopupView, SideMissionRewardsPopupView>().ExternallyOwned(); 
            // Analytics is registered by class, like the schedulers.
            builder.Register<DiceAnalytics>(); 
        } 
    } 
} 
