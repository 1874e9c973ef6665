/*
 * Draws an obstacle milestone: a progress bar with a percent label, animation states on
 * "obstacle_milestone", and a placeholder for its reward view. SetProgress records the raw value
 * and the maximum and shows them at once. SetProgressAnimatedAsync later animates from that stored
 * value to a new one against the stored maximum. The "rewardRequested" event from the milestone
 * node is passed on as StartCollectingRewardsRequested.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Events;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailObstacleView : UiControl, IObstacleTrailObstacleView
    {
        private readonly ProgressBarNode _obstacleProgressBar;
        private readonly AbstractTextRendererNode _progressTextNode;
        
        private readonly IControlComponentHolder _characterStates;
        private readonly ContainerNode _rewardPlaceholder;

        /// <summary>
        /// Starts as an empty delegate, so the node handler can fire it without subscribers.
        /// </summary>
        public event Action StartCollectingRewardsRequested = () => { };

        public ObstacleTrailObstacleView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _obstacleProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_obstacle");
            _progressTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_obstacle_tf");
            
            _characterStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("obstacle_milestone");
            _rewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_ph");

            _rootNode.FindByIdAndVerify<ContainerNode>("obstacle_milestone").AddEventHandler("rewardRequested",(Event _) => StartCollectingRewardsRequested());
        }

        /// <summary>
        /// Raw value last passed to SetProgress, not the displayed percent.
        /// </summary>
        public int Progress { get; private set; }
        
        public AbstractNode RewardPlaceholder => _rewardPlaceholder;

        public IObstacleTrailObstacleRewardView ObstacleRewardView { get; private set; }

        public int MaxValue { get; private set; }

        /// <summary>
        /// Sets the bar's maximum before its value, then writes the percent from
        /// MathUtils.GetDisplayPercent to the label, while the bar itself works on raw values.
        /// </summary>
        public void SetProgress(int value, int maxValue)
        {
            Progress = value;
            MaxValue = maxValue;
            
            _obstacleProgressBar.Numeric.Max = maxValue;
            _obstacleProgressBar.Numeric.Value = value;
            _progressTextNode.SetText($"{BB.Utils.MathUtils.GetDisplayPercent(value, maxValue)}");
        }

        /// <summary>
        /// Animates the label and the bar in parallel over updateProgressTimeMs. The label counts
        /// from the percent of the stored Progress to the percent of value, both against the stored
        /// MaxValue, so SetProgress must run first. Progress is not updated here; only SetProgress
        /// changes it.
        /// </summary>
        public Task SetProgressAnimatedAsync(int value, int updateProgressTimeMs)
        {
            var action = new Monosyne.Actions.Parallel(
                new AnimateTextLabelIntValueAction(_progressTextNode, 
                    BB.Utils.MathUtils.GetDisplayPercent(Progress, MaxValue),
                    BB.Utils.MathUtils.GetDisplayPercent(value, MaxValue), 
                    updateProgressTimeMs, 
                    MathHelper.LinearIntInterpolationDelegate),
                new AnimateProgressBarValueAction(_obstacleProgressBar, 
                    value,
                    updateProgressTimeMs, 
                    MathHelper.LinearFloatInterpolationDelegate)
                    );
            
            // Driven by the root node's frame pulse, with no cancellation token.
            return action.StartActionAsync(_rootNode.GetFramePulse());
        }

        public Task EntryAsync() => _characterStates.ToStateAsync("entry");
        
        public Task CompletedAsync() => _characterStates.ToStateAsync("completed");
        
        public Task StopProcessAsync() => _characterStates.ToStateAsync("uncompleted");
        
        public Task ProcessObstacleAsync() => _characterStates.ToStateAsync("pbar_fill");

        public Task EndProcessAsync() => _characterStates.ToStateAsync("end_process");
        
        /// <summary>
        /// The only state method in this class that takes a cancellation token.
        /// </summary>
        public Task DefaultStateAsync(CancellationToken token) => _characterStates.ToStateAsync("default", token);

        /// <summary>
        /// Stores the reward view in ObstacleRewardView and attaches it under "rewards_ph".
        /// </summary>
        public void SetReward(IObstacleTrailObstacleRewardView view)
        {
            ObstacleRewardView = view;
            _rewardPlaceholder.AddChild(view);
        }
    }
}
