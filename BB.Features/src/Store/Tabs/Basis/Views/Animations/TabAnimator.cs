#nullable enable
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.ErrorHandling;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.UiActions;
using BB.Features.UiActions.Models;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    /// <summary>
    /// Plays the animations and tile hiding for a store tab. Initialize has to supply the tab view
    /// and frame pulse before anything else runs, because the later methods use them through
    /// null-forgiving operators. PlayAnimationAsync registers named function actions that call back
    /// into the tab view and the synchronization player, then builds the UI actions from the model
    /// and runs them on the frame pulse.
    /// </summary>
    internal class TabAnimator : ITabAnimator
    {
        private readonly IUiActionsBuilder _uiActionsBuilder;
        private ITabView? _tabView;
        private IFramePulse? _framePulse;

        public TabAnimator(
            ITabAnimationSynchronizationPlayer animationSynchronizationPlayer,
            IUiActionsBuilder uiActionsBuilder
        )
        {
            _uiActionsBuilder = uiActionsBuilder;
            AnimationSynchronizationPlayer = animationSynchronizationPlayer;
        }

        public ITabAnimationSynchronizationPlayer AnimationSynchronizationPlayer { get; }

        public void Initialize(ITabView tabView, IFramePulse framePulse)
        {
            _tabView = tabView;
            _framePulse = framePulse;
        }

        public async Task PlayAnimationAsync(UiActionModel actionModel, string storeContext, CancellationToken token)
        {
            // A new context is built on every call, with the store context used for error
            // reporting.
            var bindingContext = CreateAndFillBindingContext(storeContext);
            var uiActions = _uiActionsBuilder.Build(actionModel, bindingContext);
            await uiActions.StartActionAsync(_framePulse!, token);
        }

        /// <summary>
        /// Two tasks are added to the flow in this order: the tile's own hide animation, then
        /// removal of that tile from the table by its view-model id.
        /// </summary>
        public Task HideTileAsync(ITileView tileView, CancellationToken token)
        {
            return new Flow(token, "Tile hiding flow")
                .WithTask(tileView.HideTileAsync)
                .WithTask(() => _tabView!.TableComponent!.HideTileAsync(tileView.ViewModel.Id, token))
                .Run();
        }

        private ActionsBuildingContext CreateAndFillBindingContext(string storeContext)
        {
            var actionsBuildingContext = new ActionsBuildingContext
            {
                FuncActionsBuilding =
                {
                    ErrorContext = new StoreErrorContext(storeContext)
                }
            };

            // Each of these builders wraps one change-state action per tile in a ParallelInterval,
            // so all tiles switch state together.
            actionsBuildingContext.FuncActionsBuilding.Register("PlayCouponAnimation",
                _ => new ParallelInterval(_tabView!.GetChangeStateAnimationsActions(
                    "coupon", "coupon_anim_states", "show")));

            actionsBuildingContext.FuncActionsBuilding.Register("PlayIncreaseMainAmountAnimation",
                _ => new ParallelInterval(_tabView!.GetChangeStateAnimationsActions(
                    "mainAmount", "amount_states", "increase_amount_to_amount_with_crossout")));

            actionsBuildingContext.FuncActionsBuilding.Register("PlayIdleCouponAnimation",
                _ => new ParallelInterval(_tabView!.GetChangeStateAnimationsActions(
                    "coupon", "coupon_anim_states", "static_anim")));

            // The badge action calls the view once. Whether the sound plays is decided in
            // TabView.PlayMostPopularBadge.
            actionsBuildingContext.FuncActionsBuilding.Register("PlayMostPopularBadgeAnimation",
                _ => new FuncIntervalAction(() => _tabView!.PlayMostPopularBadge(), true));

            // This starts the idle loops from the animations that have been added to the
            // synchronization player so far.
            actionsBuildingContext.FuncActionsBuilding.Register("PlayIdleAnimations",
                _ => new FuncIntervalAction(() => AnimationSynchronizationPlayer.Start(_framePulse!), true));

            return actionsBuildingContext;
        }
    }
}
