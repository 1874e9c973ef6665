/*
 * Wires the adventure dice minigame into the container: one shared context built from the model
 * and source given to the constructor, the controller, factories, asset loader, sound player,
 * action handlers, animators, the goal command and the view builders. It also registers view types
 * marked ExternallyOwned. IBoardViewBuilder resolves to AdventureBoardViewBuilder, which adds the
 * progress tiles. Load must run on the ContainerBuilder before any of these interfaces can be
 * resolved.
 */
using BB.Features.Boosts;
using BB.Features.Composition.Infra;
using BB.Features.Dice.Adventure.Actions;
using BB.Features.Dice.Adventure.Actions.ChangeConfiguration;
using BB.Features.Dice.Adventure.Actions.CollectEventRewards;
using BB.Features.Dice.Adventure.Actions.CompleteEvent;
using BB.Features.Dice.Adventure.Actions.CompleteMission;
using BB.Features.Dice.Adventure.Actions.UpdateProgress;
using BB.Features.Dice.Adventure.Animators;
using BB.Features.Dice.Adventure.Builders;
using BB.Features.Dice.Adventure.Commands;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Factories;
using BB.Features.Dice.Adventure.Sounds;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Adventure.Views.Popups;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Actions.CollectMissionRewards;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.SaveUpGame;
using Ioc;

namespace BB.Features.Dice.Adventure.Composition;

internal class AdventureModule : ICompositionModule
{
	/// <summary>
	/// The model and source are kept here so the context delegate can use them whenever the
	/// container first builds the context.
	/// </summary>
	private readonly AdventureMinigameModel _minigameModel;

	private readonly SaveUpGameSource _source;

	public AdventureModule(AdventureMinigameModel minigameModel, SaveUpGameSource source)
	{
		_minigameModel = minigameModel;
		_source = source;
	}

	public void Load(ContainerBuilder builder)
	{
		// A single AdventureMinigameContext serves as the adventure context, the data facade and
		// the data updater. As a result, reads through the facade and writes through the updater
		// reach the same object. The boosts manager is resolved from the container at the moment
		// the context is built.
		builder.RegisterDelegate<AdventureMinigameContext>((IContainer ctx) => new AdventureMinigameContext(_minigameModel, ctx.Resolve<IBoostsManager>(), _source))
			.As<IAdventureMinigameContext>()
			.As<IDiceMinigameDataFacade>()
			.As<IDiceMinigameDataUpdater>()
			.SingleInstance();
		builder.RegisterController<AdventureMinigameController>();
		builder.Register<IAdventureViewsFactory, AdventureViewsFactory>();
		builder.Register<IDiceAssetsLoader, AdventureAssetsLoader>();
		builder.Register<IAdventureSoundPlayer, AdventureSoundPlayer>();
		builder.Register<IDiceStepsActionProcessor, AdventureStepsActionProcessor>();
		// SingleInstance makes every consumer of DiceEventAggregator share one aggregator.
		builder.Register<DiceEventAggregator>().SingleInstance();
		// Every view registration from here on carries ExternallyOwned, unlike the factories,
		// handlers and builders.
		builder.Register<IAdventureMinigameView, AdventureMinigameView>().ExternallyOwned();
		builder.Register<IBoardView, BoardView>().ExternallyOwned();
		builder.Register<IAdventureEventCompletePopupView, AdventureEventCompletePopupView>().ExternallyOwned();
		builder.Register<IAdventureEventRecompletePopupView, AdventureEventRecompletePopupView>().ExternallyOwned();
		builder.Register<IAdventureGoalView, AdventureGoalView>().ExternallyOwned();
		builder.Register<IAdventureDashboardView, AdventureDashboardView>().ExternallyOwned();
		builder.Register<IAdventureDashboardGoalIconView, AdventureDashboardGoalIconView>().ExternallyOwned();
		builder.Register<IAdventureDashboardMissionView, AdventureDashboardMissionView>().ExternallyOwned();
		builder.Register<IAdventureDashboardLastMissionView, AdventureDashboardLastMissionView>().ExternallyOwned();
		builder.Register<IDiceMapPopupView, DiceMapPopupView>().ExternallyOwned();
		builder.Register<IAdventureUpdateProgressFlyItemView, AdventureUpdateProgressFlyItemView>().ExternallyOwned();
		builder.Register<IAdventureSideMissionFlyRewardView, AdventureSideMissionFlyRewardView>().ExternallyOwned();
		builder.Register<IMeepleView, MeepleView>().ExternallyOwned();
		builder.Register<IMissionCompletePopupView, MissionCompletePopupView>().ExternallyOwned();
		// These are the handlers for the adventure-specific actions, followed by the shared
		// mission-reward and movement handlers. Registrations with no lifetime call use the
		// container's default.
		builder.Register<IAdventureChangeConfigurationActionHandler, AdventureChangeConfigurationActionHandler>();
		builder.Register<IAdventureIncreaseProgressActionHandler, AdventureIncreaseProgressActionHandler>();
		builder.Register<IAdventureDecreaseProgressActionHandler, AdventureDecreaseProgressActionHandler>();
		builder.Register<IAdventureCollectEventRewardsActionHandler, AdventureCollectEventRewardsActionHandler>();
		builder.Register<IAdventureCompleteEventActionHandler, AdventureCompleteEventActionHandler>();
		builder.Register<IAdventureCompleteMissionActionHandler, AdventureCompleteMissionActionHandler>();
		builder.Register<ICollectMissionRewardsActionHandler, CollectMissionRewardsActionHandler>();
		builder.Register<IMovementActionHandler, MovementActionHandler>();
		builder.Register<IAdventureUpdateProgressAnimator, AdventureUpdateProgressAnimator>();
		builder.Register<IAdventureUpdateProgressAnimator, AdventureUpdateProgressAnimator>();
		builder.Register<IAdventureBoardAppearAnimator, AdventureBoardAppearAnimator>();
		builder.Register<IExtraRollAnimator, ExtraRollAnimator>();
		builder.Register<IMeepleMovementStrategy, MeepleMovementStrategy>();
		builder.Register<ICreateAndSetupGoalCommand, CreateAndSetupGoalCommand>();
		builder.Register<IAdventureMinigameViewBuilder, AdventureMinigameViewBuilder>();
		builder.Register<IAdventureDashboardViewBuilder, AdventureDashboardViewBuilder>();
		// The board builder interface is bound to the adventure variant, so board tiles for
		// progress actions get their own component.
		builder.Register<IBoardViewBuilder, AdventureBoardViewBuilder>();
	}
}
