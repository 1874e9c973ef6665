/*
 * Registers the multiboard minigame services in the container. A single context is built from the
 * model and save-up source given to this module, and it is exposed under three interfaces. The
 * views, popups, step-action handlers, animators, builders and factories are registered against
 * their interfaces. The builders resolve through these registrations:
 * MultiboardMinigameViewBuilder gets MultiboardBoardViewBuilder as its IBoardViewBuilder, and both
 * read data from the shared context.
 */
using BB.Features.Boosts;
using BB.Features.Composition.Infra;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Common.Sound;
using BB.Features.Dice.Multiboard.Actions;
using BB.Features.Dice.Multiboard.Actions.ChangeBoard;
using BB.Features.Dice.Multiboard.Actions.CollectEventRewards;
using BB.Features.Dice.Multiboard.Actions.CollectMissionRewards;
using BB.Features.Dice.Multiboard.Actions.CompleteEvent;
using BB.Features.Dice.Multiboard.Actions.CompleteLap;
using BB.Features.Dice.Multiboard.Actions.CompleteMission;
using BB.Features.Dice.Multiboard.Actions.UpdateProgress;
using BB.Features.Dice.Multiboard.Builders;
using BB.Features.Dice.Multiboard.Commands;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Factories;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Multiboard.Views;
using BB.Features.Dice.Multiboard.Views.Components;
using BB.Features.Dice.Multiboard.Views.Popups;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.SaveUpGame;
using Ioc;

namespace BB.Features.Dice.Multiboard.Composition
{
    internal class MultiboardModule : ICompositionModule
    {
        /// <summary>
        /// Captured when the module is constructed. The context delegate reads it when the context
        /// is first resolved.
        /// </summary>
        private readonly MultiboardMinigameModel _minigameModel;
        private readonly SaveUpGameSource _source;

        public MultiboardModule(
            MultiboardMinigameModel minigameModel,
            SaveUpGameSource source)
        {
            _minigameModel = minigameModel;
            _source = source;
        }

        public void Load(ContainerBuilder builder)
        {
            // SingleInstance means the delegate runs once. IBoostsManager is resolved at that
            // moment, and the context reader, data facade and data updater all share the same
            // object and state.
            builder
                .RegisterDelegate<MultiboardMinigameContext>(ctx => new MultiboardMinigameContext(_minigameModel,
                    ctx.Resolve<IBoostsManager>(), _source))
                .As<IMultiboardMinigameContext>()
                .As<IDiceMinigameDataFacade>()
                .As<IDiceMinigameDataUpdater>()
                .SingleInstance();

            builder.RegisterController<MultiboardMinigameController>();

            builder.Register<IDiceAssetsLoader, MultiboardAssetsLoader>();
            builder.Register<IDiceSoundPlayer, DiceSoundPlayer>();
            builder.Register<IDiceStepsActionProcessor, MultiboardStepsActionProcessor>();
            // A single aggregator, so every component that resolves it shares the same instance.
            builder.Register<DiceEventAggregator>().SingleInstance();

            builder.Register<IMultiboardSetUpDashboardCommand, MultiboardSetUpDashboardCommand>();

            // Views are marked ExternallyOwned. This fits the builders in this module, which
            // dispose views themselves on failure or cancellation.
            builder.Register<IMultiboardMinigameView, MultiboardMinigameView>().ExternallyOwned();
            builder.Register<IBoardView, MultiboardBoardView>().ExternallyOwned();
            builder.Register<IMeepleView, MeepleView>().ExternallyOwned();

            builder.Register<IDiceMapPopupView, DiceMapPopupView>().ExternallyOwned();
            builder.Register<IMultiboardEventCompletePopupView, MultiboardEventCompletePopupView>().ExternallyOwned();
            builder.Register<IMultiboardMissionCompletePopupView, MultiboardMissionCompletePopupView>().ExternallyOwned();
            builder.Register<IMultiboardNextMissionPopupView, MultiboardNextMissionPopupView>().ExternallyOwned();
            builder.Register<IMultiboardEventCompletePopupView, MultiboardEventCompletePopupView>().ExternallyOwned();
            builder.Register<IMultiboardEventRecompletePopupView, MultiboardEventRecompletePopupView>().ExternallyOwned();

            // One handler interface for each multiboard step action type, together with the common
            // movement handler.
            builder.Register<IMultiboardIncreaseProgressStepActionHandler, MultiboardIncreaseProgressStepActionHandler>();
            builder.Register<IMultiboardDecreaseProgressStepActionHandler, MultiboardDecreaseProgressStepActionHandler>();
            builder.Register<IMultiboardCollectMissionRewardsActionHandler, MultiboardCollectMissionRewardsActionHandler>();
            builder.Register<IMultiboardCollectEventRewardsActionHandler, MultiboardCollectEventRewardsActionHandler>();
            builder.Register<IMovementActionHandler, MovementActionHandler>();
            builder.Register<IMultiboardChangeBoardStepActionHandler, MultiboardChangeBoardStepActionHandler>();
            builder.Register<IMultiboardCompleteLapActionHandler, MultiboardCompleteLapActionHandler>();
            builder.Register<IMultiboardCompleteMissionActionHandler, MultiboardCompleteMissionActionHandler>();
            builder.Register<IMultiboardCompleteEventActionHandler, MultiboardCompleteEventActionHandler>();

            // Animators and the meeple movement strategy are registered without a lifetime
            // modifier, like the handlers above.
            builder.Register<IExtraRollAnimator, ExtraRollAnimator>();
            builder.Register<IMultiboardUpdateProgressAnimator, MultiboardUpdateProgressAnimator>();
            builder.Register<IMultiboardCompleteLapAnimator, MultiboardCompleteLapAnimator>();
            builder.Register<IMeepleMovementStrategy, MeepleMovementStrategy>();

            builder.Register<IMultiboardMinigameViewBuilder, MultiboardMinigameViewBuilder>();
            // The board builder's IDiceMinigameDataFacade dependency resolves to the shared
            // context registered above.
            builder.Register<IBoardViewBuilder, MultiboardBoardViewBuilder>();

            builder.Register<IMultiboardViewsFactory, MultiboardViewsFactory>();
            builder.Register<IMultiboardDashboardComponent, MultiboardDashboardComponent>();
        }
    }
}
