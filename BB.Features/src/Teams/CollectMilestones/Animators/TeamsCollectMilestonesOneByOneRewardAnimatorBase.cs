/*
 * Animates a capped number of reward copies flying from the popup's reward placeholder to a widget
 * that subclasses supply through WidgetView, with a fixed stagger between copies. PlayAsync hides
 * the popup reward's text, starts one fly task per copy and awaits them all together. Each task
 * waits for its turn, creates a view through the factory, moves it across the canvas, and on
 * arrival hides it, raises the reward-reached event and plays the widget's collect animation.
 * Every created view is kept in a list so that Dispose can detach it from the scene.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.Teams.CollectMilestones.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal abstract class TeamsCollectMilestonesOneByOneRewardAnimatorBase<TView> : System.IDisposable
        where TView : ICollectibleView
    {
        /// <summary>
        /// The fly target is shifted right and down by a quarter of the flying view's bounding
        /// size, so an 80x40 view lands 20 and 10 units past the widget's origin.
        /// </summary>
        private const float FlyPositionOffsetDivider = 4f;
        
        private readonly ITeamsCollectMilestonesFlyTrajectoryComponent _flyTrajectoryComponent;
        private readonly ITeamsCollectMilestonePopupRewardView _rewardView;
        private readonly RewardModel _rewardModel;
        private readonly TeamsCollectMilestonesPopupConfig _config;
        private readonly ITeamsCollectMilestonesViewsFactory _teamsCollectMilestonesViewsFactory;
        private readonly TeamsCollectAnimationEventAggregator _teamsCollectAnimationEventAggregator;
        /// <summary>
        /// Only Dispose removes these views, so a view that is hidden on arrival stays attached
        /// until then.
        /// </summary>
        private readonly System.Collections.Generic.List<ITeamsCollectMilestonePopupRewardView> _views;

        protected abstract TView WidgetView { get; }

        protected TeamsCollectMilestonesOneByOneRewardAnimatorBase(
            TeamsCollectAnimationContext context,
            ITeamsCollectMilestonesViewsFactory teamsCollectMilestonesViewsFactory,
            TeamsCollectAnimationEventAggregator teamsCollectAnimationEventAggregator)
        {
            _flyTrajectoryComponent = context.FlyTrajectoryComponent;
            _rewardView = context.RewardView;
            _rewardModel = context.RewardModel;
            _config = context.Config;
            _teamsCollectMilestonesViewsFactory = teamsCollectMilestonesViewsFactory;
            _teamsCollectAnimationEventAggregator = teamsCollectAnimationEventAggregator;
            _views = new System.Collections.Generic.List<ITeamsCollectMilestonePopupRewardView>();
        }

        public async Task PlayAsync(ContainerNode canvas, CancellationToken token)
        {
            // The copy count is the smaller of the configured cap and the amount truncated to int.
            // For example, a cap of 5 and an amount of 3.7 give 3 copies. A count of 0 starts no
            // tasks.
            var rewardsAmount = System.Math.Min(_config.TopFlyRewardsNumber, (int)_rewardModel.Amount);
            
            _rewardView.HideTextAnimated();
            // Select is lazy, so each task starts only when Task.WhenAll enumerates the sequence.
            var animationTasks = Enumerable.Range(0, rewardsAmount)
                .Select(i => AnimateFlyRewardAsync(canvas, i, rewardsAmount, token));
            await Task.WhenAll(animationTasks);
        }

        private async Task AnimateFlyRewardAsync(ContainerNode canvas, int index, int rewardsAmount, CancellationToken token)
        {
            var framePulse = _flyTrajectoryComponent.RewardPlaceholder.Game.FramePulse;
            // Copy i waits i times the configured delay: with a 100 ms delay, copy 0 starts at
            // once and copy 2 starts at 200 ms.
            await MonosyneTimer.WaitSafeAsync(_config.TopFlyRewardDelayMs * index, framePulse, token);
            if (token.IsCancellationRequested) return;

            var viewResult = await _teamsCollectMilestonesViewsFactory.CreateFlyToTopRewardViewAsync(_rewardModel, token);
            // A view that finished creating after cancellation is disposed rather than shown.
            if (viewResult.IsCancelled || token.IsCancellationRequested)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            var view = viewResult.Result;
            view.HideText();
            canvas.AddChildAsLast(view);
            _views.Add(view);
            
            // Both endpoints are converted to canvas-local space because the view is a child of
            // the canvas.
            var moveToWidget = new MoveFromToPositionAction(view.Content, GetRelativePosition(canvas, _flyTrajectoryComponent.RewardPlaceholder), 
                    GetWidgetPosition(canvas, view))
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithDuration(_config.TopFlyRewardDuration)
                .WithTimeFunction(Quad.EaseInOutOnUnitInterval);
            
            // The popup's reward is hidden when the last copy starts its flight.
            if (index == rewardsAmount - 1)
            {
                _rewardView.Hide();
            }
            
            await moveToWidget.StartActionAsync(framePulse, token);
            // On cancellation mid-flight, the view stays on the canvas and no event is raised.
            if (token.IsCancellationRequested) return;

            view.Hide();
            _teamsCollectAnimationEventAggregator.RewardReachedWidget.Raise(_rewardModel);
            await WidgetView.CollectAnimationAsync();
        }

        public void Dispose() => _views.ForEach(x => x.RemoveFromParentSafe());

        /// <summary>
        /// Maps the subject's local origin to world space, then into the canvas's local space.
        /// </summary>
        private static Vector2D GetRelativePosition(ContainerNode canvas, ContainerNode subjectNode) => 
            canvas.CalculateWorldToLocal(subjectNode.CalculateLocalToWorld(Vector2D.Zero));

        public Vector2D GetWidgetPosition(ContainerNode canvas, ITeamsCollectMilestonePopupRewardView rewardView)
        {
            var widgetWorldPosition = WidgetView.Content.CalculateLocalToWorld(Vector2D.Zero);
            var movePosition = new Vector2D(
                widgetWorldPosition.X + rewardView.Content.BoundingRect.Width / FlyPositionOffsetDivider, 
                widgetWorldPosition.Y + rewardView.Content.BoundingRect.Height / FlyPositionOffsetDivider);
            return canvas.CalculateWorldToLocal(movePosition);
        }
    }
}
