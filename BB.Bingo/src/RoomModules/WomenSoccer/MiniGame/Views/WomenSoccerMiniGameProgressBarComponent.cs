/*
 * Wraps the tier progress bar and its milestone layout. The constructor measures the offset
 * between the start and finish placeholders so callers can place milestone views along the bar.
 * Milestones become children of the start placeholder and are kept in a map by number for later
 * lookup. The "cup" state holder plays the grand-prize completion.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerMiniGameProgressBarComponent : IWomenSoccerMiniGameProgressBarComponent
    {
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _milestonesPlaceholder;
        private readonly IControlComponentHolder _grandPrizeStates;
        /// <summary>
        /// Keyed by the milestone number given to AddMilestone; GetMilestoneView reads from this
        /// map.
        /// </summary>
        private readonly IDictionary<int, IWomenSoccerMiniGameMilestoneView> _milestoneViewsMap = new Dictionary<int, IWomenSoccerMiniGameMilestoneView>();

        public WomenSoccerMiniGameProgressBarComponent(AbstractNode rootNode)
        {
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("tier_progress");
            // The frame pulse is captured once from the progress bar node.
            FramePulse = _progressBar.FramePulse;
            _milestonesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ms_ph_start");
            var milestoneRewardFinishPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("ms_ph_finish");
            // Length and height are the X and Y offsets from the start placeholder to the finish
            // placeholder. For example, a start at (10, 0) and a finish at (410, 20) give a length
            // of 400 and a height of 20. The result is negative if the finish lies left of or
            // above the start.
            ProgressBarLength = milestoneRewardFinishPlaceholder.TransformModel.PositionX - _milestonesPlaceholder.TransformModel.PositionX;
            ProgressBarHeight = milestoneRewardFinishPlaceholder.TransformModel.PositionY - _milestonesPlaceholder.TransformModel.PositionY;
            _grandPrizeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cup");
            FinishFlyTargetValueNode = rootNode.FindByIdAndVerify<ContainerNode>("target_value");
        }

        public IFramePulse FramePulse { get; }

        public float ProgressBarLength { get; }
        public float ProgressBarHeight { get; }
        public ContainerNode FinishFlyTargetValueNode { get; }

        /// <summary>
        /// The node's position is local to its parent, so it is converted through the parent's
        /// local-to-world transform to give a world-space fly target.
        /// </summary>
        public Vector2D FlyTargetValueFinishWorldPosition =>
            FinishFlyTargetValueNode.Parent.CalculateLocalToWorld(FinishFlyTargetValueNode.TransformModel.Position);

        public void SetProgress(float value) => _progressBar.Numeric.Value = value;

        public void AddMilestone(int number, IWomenSoccerMiniGameMilestoneView milestoneView)
        {
            _milestonesPlaceholder.AddChild(milestoneView);
            // The child is added before the map entry, so a duplicate number makes Dictionary.Add
            // throw ArgumentException after the view is already in the tree.
            _milestoneViewsMap.Add(number, milestoneView);
        }

        public IWomenSoccerMiniGameMilestoneView GetMilestoneView(int number)
        {
            // A number that was never added throws KeyNotFoundException.
            return _milestoneViewsMap[number];
        }

        public Task ShowCompletionAnimationAsync(bool isBoostActive)
        {
            // The boost or no-boost variant is set instantly, then the returned task runs the
            // "win" state on top of it.
            _grandPrizeStates.ToState(isBoostActive ? "boost" : "no_boost");
            return _grandPrizeStates.ToStateAsync("win");
        }
    }
}
