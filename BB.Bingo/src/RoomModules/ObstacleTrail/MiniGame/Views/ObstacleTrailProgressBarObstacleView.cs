/*
 * Drives one progress-bar milestone by switching named states on four state holders and by
 * updating one progress bar, all found by id in the root node when the view is built.
 * SetupProgressBarObstacle records the milestone's number, tool type, id and tooltip flag and
 * picks the tool-specific look. SetProgressBar adds to the bar's value, so IsCompleted depends on
 * the sum of all calls compared with the latest max. The other methods each move one holder to one
 * fixed state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    /// <summary>
    /// One milestone on the progress bar, holding its tool type, number, id and tool progress.
    /// </summary>
    internal class ObstacleTrailProgressBarObstacleView : UiControl, IObstacleTrailProgressBarObstacleView, IDisposableOwner
    {
        /// <summary>
        /// Milestone look; the states used here are default, tool_N, active, complete, hide and
        /// hide_finish.
        /// </summary>
        private readonly IControlComponentHolder _progressBarObstacleStates;
        private readonly IControlComponentHolder _idleStates;
        private readonly IControlComponentHolder _tooltipStates;
        private readonly IControlComponentHolder _lightStates;
        private readonly ProgressBarNode _progressBarNode;

        /// <summary>
        /// Holds 0 until SetupProgressBarObstacle stores the real number.
        /// </summary>
        private int _number;
        private int _obstacleToolType;

        public ObstacleTrailProgressBarObstacleView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressBarObstacleStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone");
            _idleStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("idle_blink");
            _tooltipStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
            _lightStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("light");
            _progressBarNode = _rootNode.FindByIdAndVerify<ProgressBarNode>("pbar_tools");
        }

        public AbstractNode ProgressNode => _progressBarNode;
        /// <summary>
        /// Read straight from the bar, so it shows the running total built up by SetProgressBar.
        /// </summary>
        public float ProgressValue => _progressBarNode.Numeric.Value;
        public int ObstacleNumber => _number;

        /// <summary>
        /// Only set through SetupProgressBarObstacle; nothing in this view reads it.
        /// </summary>
        public bool ShowCompletionTooltip { get; private set; }
        public string ObstacleId { get; private set; }
        /// <summary>
        /// Complete once the tool progress reaches its max.
        /// </summary>
        public bool IsCompleted => _progressBarNode.Numeric.Value >= _progressBarNode.Numeric.Max;
        public int ObstacleToolType => _obstacleToolType;

        /// <summary>
        /// The value adds to the current one rather than replacing it, while max is replaced.
        /// </summary>
        public void SetProgressBar(float value, float max)
        {
            // Max is replaced before the value is added. Example: calls (30, 100) then (70, 100)
            // add 100 in total, so a bar starting at 0 reaches 100 and IsCompleted turns true.
            _progressBarNode.Numeric.Max = max;
            _progressBarNode.Numeric.Value += value;
        }

        /// <summary>
        /// Resets to "default" before applying the tool state, so both states are entered in order.
        /// </summary>
        public void SetupProgressBarObstacle(int obstacleToolType, int obstacleNumber, string obstacleId,
            bool showCompletionTooltip)
        {
            _progressBarObstacleStates.ToState("default");
            // Tool type 2 gives the state "tool_2", so a state with that name must exist for every
            // tool type passed in.
            _progressBarObstacleStates.ToState($"tool_{obstacleToolType}");
            _number = obstacleNumber;
            _obstacleToolType = obstacleToolType;
            ShowCompletionTooltip = showCompletionTooltip;
            ObstacleId = obstacleId;
        }

        public void ShowActiveProgressBarObstacle()
        {
            _progressBarObstacleStates.ToState("active");
        }

        public void ShowCompleteProgressBarObstacle()
        {
            _progressBarObstacleStates.ToState("complete");
        }

        public void HideObstacle()
        {
            _progressBarObstacleStates.ToState("hide");
        }

        public void HideFinishObstacle()
        {
            _progressBarObstacleStates.ToState("hide_finish");
        }

        public void ShowCompletedObstacleTooltip()
        {
            _tooltipStates.ToState("show");
        }

        public void HideCompletedObstacleTooltip()
        {
            _tooltipStates.ToState("hide");
        }

        public void ShowLightAnimation()
        {
            _lightStates.ToState("light_anim");
        }

        public void HideLightAnimation()
        {
            // "empty" turns the light off again after ShowLightAnimation.
            _lightStates.ToState("empty");
        }

        public void SetShiningIdleAnimation()
        {
            _idleStates.ToState("show");
        }
    }
}
