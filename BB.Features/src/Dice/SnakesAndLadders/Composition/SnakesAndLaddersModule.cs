/*
 * Registers the Snakes and Ladders minigame's services, handlers, animators and views into the
 * container. The context is built by a delegate from the model and save-up source captured here
 * plus a resolved boosts manager. One instance of it serves as the minigame context, the data
 * facade and the data updater, so whatever one service writes through the updater, the others read
 * through the facade. The event aggregator is also a single instance, so every resolved service
 * shares one aggregator. Most views are marked ExternallyOwned, which leaves their disposal to
 * code outside the container.
 */
using BB.Features.Boosts;
using BB.Features.Composition.Infra;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Actions.CollectMissionRewards;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Common.Scheduling;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.SnakesAndLadders.Actions;
using BB.Features.Dice.SnakesAndLadders.Actions.ChangeBoard;
using BB.Features.Dice.SnakesAndLadders.Actions.CollectEventRewards;
using BB.Features.Dice.SnakesAndLadders.Actions.CollectMissionRewards;
using BB.Features.Dice.SnakesAndLadders.Actions.CompleteEvent;
using BB.Features.Dice.SnakesAndLadders.Actions.CompleteMission;
using BB.Features.Dice.SnakesAndLadders.Actions.ExtraRoll;
using BB.Features.Dice.SnakesAndLadders.Actions.Movement;
using BB.Features.Dice.SnakesAndLadders.Actions.UpdateProgress;
using BB.Features.Dice.SnakesAndLadders.Builders;
using BB.Features.Dice.SnakesAndLadders.Commands;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Movement;
using BB.Features.Dice.SnakesAndLadders.Sounds;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Components;
using BB.Features.Dice.SnakesAndLadders.Views.Popups;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using BB.Features.SaveUpGame;
using JetBrains.Annotations;
using Ioc;

namespace BB.Features.Dice.SnakesAndLadders.Composition
{
    internal class SnakesAndLaddersModule : ICompositionModule
    {
        /// <summary>
        /// Captured at construction and only read inside the context delegate in Load.
        /// </summary>
        private readonly SnakesAndLaddersMinigameModel _minigameModel;
        /// <summary>
        /// Passed unchanged into the context; unlike the model, it carries no NotNull annotation.
        /// </summary>
        private readonly SaveUpGameSource _source;

        public SnakesAndLaddersModule([NotNull] SnakesAndLaddersMinigameModel minigameModel, SaveUpGameSource source)
        {
            _minigameModel = minigameModel;
            _source = source;
        }

        public void Load(ContainerBuilder builder)
        {
            // SingleInstance is what makes the three interface registrations resolve to one
            // object; without it each resolve would build a fresh context, and state written
            // through IDiceMinigameDataUpdater would not be seen through IDiceMinigameDataFacade.
            builder.RegisterDelegate<SnakesAndLaddersMinigameContext>(ctx =>
                    new SnakesAndLaddersMinigameContext(_minigameModel, ctx.Resolve<IBoostsManager>(), _source))
                .As<ISnakesAndLaddersMinigameContext>()
                .As<IDiceMinigameDataFacade>()
                .As<IDiceMinigameDataUpdater>()
                .SingleInstance();

			// The strategy's constructor takes ISnakesAndLaddersMinigameContext and
			// DiceEventAggregator, so it receives the shared context and aggregator registered
			// here.
			builder.Register<IMeepleMovementStrategy, SnakesAndLaddersMovingStrategy>();

			// Single instance so all handlers and the movement strategy publish and subscribe on
			// the same aggregator.
			builder.Register<DiceEventAggregator>().SingleInstance();
			
			builder.RegisterController<SnakesAndLaddersMinigameController>();
			builder.Register<IDiceAssetsLoader , SnakesAndLaddersAssetsLoader>();
			builder.Register<ISnakesAndLaddersSoundPlayer, SnakesAndLaddersSoundPlayer>();
			builder.Register<IDiceStepsActionProcessor, SnakesAndLaddersStepsActionProcessor>();
			builder.Register<ISnakesAndLaddersChangeBoardActionHandler, SnakesAndLaddersChangeBoardActionHandler>();
			builder.Register<ISnakesAndLaddersCompleteEventActionHandler, SnakesAndLaddersCompleteEventActionHandler>();
			builder.Register<ISnakesAndLaddersCompleteMissionActionHandler, SnakesAndLaddersCompleteMissionActionHandler>();
			builder.Register<ISnakesAndLaddersIncreaseProgressActionHandler, SnakesAndLaddersIncreaseProgressActionHandler>();
			builder.Register<ISnakesAndLaddersDecreaseProgressActionHandler, SnakesAndLaddersDecreaseProgressActionHandler>();
			builder.Register<ICollectMissionRewardsActionHandler, SnakesAndLaddersCollectMissionRewardsActionHandler>();
			builder.Register<IMovementActionHandler, SnakesAndLaddersMovementActionHandler>();
			builder.Register<ISnakesAndLaddersCollectEventRewardsActionHandler, SnakesAndLaddersCollectEventRewardsActionHandler>();
			builder.Register<ISnakesAndLaddersChangeBoardAnimator, SnakesAndLaddersChangeBoardAnimator>();
			builder.Register<IExtraRollAnimator, SnakesAndLaddersExtraRollAnimator>();
			builder.Register<ISnakesAndLaddersViewsFactory, SnakesAndLaddersViewsFactory>();
			builder.Register<ISnakesAndLaddersMinigameViewBuilder, SnakesAndLaddersMinigameViewBuilder>();
			builder.Register<IBoardViewBuilder, SnakesAndLaddersBoardViewBuilder>();
			// Registered only as its concrete type, so consumers must depend on the class itself.
			builder.Register<SnakesAndLaddersCompleteStepActionScheduler>();

			// Popup and scene views from here on are ExternallyOwned, so the container does not
			// dispose them when its scope ends.
			builder.Register<ISnakesAndLaddersEventRecompletePopupView, SnakesAndLaddersEventRecompletePopupView>()
                .ExternallyOwned();
			builder.Register<ISnakesAndLaddersEventCompletePopupView, SnakesAndLaddersEventCompletePopupView>()
                .ExternallyOwned();
			builder.Register<IMeepleView, SnakesAndLaddersMeepleView>()
                .ExternallyOwned();
            builder.Register<ISnakesAndLaddersMeepleTransitionView, SnakesAndLaddersMeepleTransitionView>()
                .ExternallyOwned();
			builder.Register<ISnakesAndLaddersMinigameView, SnakesAndLaddersMinigameView>()
                .ExternallyOwned();
			builder.Register<IBoardView, SnakesAndLaddersBoardView>()
                .ExternallyOwned();
			builder.Register<ISnakesAndLaddersMapPopupView, SnakesAndLaddersMapPopupView>()
                .ExternallyOwned();
			// Unlike the surrounding views, the dashboard component is registered without
			// ExternallyOwned.
			builder.Register<ISnakesAndLaddersDashboardComponent, SnakesAndLaddersDashboardComponent>();
			builder.Register<IMissionCompletePopupView, MissionCompletePopupView>()
                .ExternallyOwned();
			builder.Register<ISnakesAndLaddersSetUpDashboardCommand, SnakesAndLaddersSetUpDashboardCommand>();
			builder.Register<ITeleportView, TeleportView>()
				.ExternallyOwned();
			builder.Register<ITeleportMapView, TeleportMapView>()
				.ExternallyOwned();
        }
    }
}
