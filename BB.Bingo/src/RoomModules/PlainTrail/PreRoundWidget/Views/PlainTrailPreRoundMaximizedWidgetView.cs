/*
 * Builds the maximized pre-round popup from its scene nodes. It wraps the race container's
 * progress bar in a ProgressScrollAreaNode, with a bounceable scroll behavior driven by the game's
 * frame pulse, and relays each scroll as a parameterless Scrolled event. The controller reads the
 * world positions of the two finish points and of the screen's right edge to decide whether the
 * finish is in view, and then calls ShowRewards or HideRewards. SetProgress feeds one value to
 * both the scrolled bar and the character bar, and milestones are placed along the start-to-finish
 * distance.
 */
using System;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Events.Game;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.V2.Tools;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundMaximizedWidgetView : Popup<Unit>, IPlainTrailPreRoundMaximizedWidgetView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _rewardStates;
        private readonly BounceableScrollBehavior _scrollBehavior;
        private readonly ProgressScrollAreaNode _progressScrollAreaNode;
        private readonly ProgressBarNode _characterProgressBar;
        private readonly ContainerNode _startMilestonesPlaceholder;
        private readonly AbstractNode _finishPointLeft;
        private readonly AbstractNode _finishPointRight;
        private readonly AbstractNode _popupPointRight;
        /// <summary>
        /// Horizontal distance from ms_ph_start to ms_ph_finish in the progress bar's local space;
        /// milestone fractions are multiplied by it.
        /// </summary>
        private readonly float _raceLength;

        /// <summary>
        /// Starts as an empty delegate, so it can be raised without a null check.
        /// </summary>
        public event Action Scrolled = () => { };

        public PlainTrailPreRoundMaximizedWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("grand_reward");
            _finishPointRight = rootNode.FindByIdAndVerify<AbstractNode>("right_ending_point");
            _finishPointLeft = rootNode.FindByIdAndVerify<AbstractNode>("left_ending_point");
            _popupPointRight = rootNode.FindByIdAndVerify<AbstractNode>("right_screen_point");
            _characterProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("user");
            _scrollBehavior = new BounceableScrollBehavior(rootNode.Game.FramePulse);

            var raceContainer = rootNode.FindByIdAndVerify<ContainerNode>("race_container");
            var containerSizeText = raceContainer.BoundingRect.Size();
            var progressBar = raceContainer.FindByIdAndVerify<ProgressBarNode>("content");
            // The viewport takes the race container's size while the content size is the whole
            // progress bar, which is what lets the bar scroll inside the container.
            _progressScrollAreaNode = new ProgressScrollAreaNode(rootNode.Game, containerSizeText, 0)
            {
                BoundingRect = new Rectangle(containerSizeText),
                HorizontalBar = rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar"),
                ScrollBehaviour = _scrollBehavior,
                ContentSize = progressBar.BoundingRect.Size(),
                HProgressNode = progressBar
            };
            // This handler is removed again in OnDispose.
            _progressScrollAreaNode.Scroll += OnProgressScrollAreaNodeOnScroll;
            raceContainer.AddChild(_progressScrollAreaNode);
            _startMilestonesPlaceholder = progressBar.FindByIdAndVerify<ContainerNode>("ms_ph_start");
            // For example, a start placeholder at X 40 and a finish at X 1040 give a race length
            // of 1000.
            _raceLength = progressBar.FindByIdAndVerify<ContainerNode>("ms_ph_finish")
                .TransformModel.Position.X - _startMilestonesPlaceholder.TransformModel.Position.X;


            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
            FinishRewardsComponent = progressBar.FindAndWrapWithRewardsComponent("rewards_states");
            HandleCloseButton(rootNode.FindByIdAndVerify<ButtonNode>("close_btn"));
        }

        public IRewardsComponent RewardsComponent { get; }

        public IRewardsComponent FinishRewardsComponent { get; }

        public Monosyne.Vector2D LeftFinishWorldPosition => _finishPointLeft.TransformModel.WorldTransform.Position;

        public Monosyne.Vector2D RightFinishWorldPosition => _finishPointRight.TransformModel.WorldTransform.Position;

        public Monosyne.Vector2D ScreenRightWorldPosition => _popupPointRight.TransformModel.WorldTransform.Position;

        public void SetProgress(float value)
        {
            // One value goes to the scrolled bar, the scroll area's horizontal progress and the
            // character bar, so all three stay in step.
            _progressScrollAreaNode.HProgressNode.Numeric.Value = value;
            _progressScrollAreaNode.HProgress = value;
            _characterProgressBar.Numeric.Value = value;
        }

        public void SetupScrollBehaviour(float damping, float resistance)
        {
            _scrollBehavior.Damping = damping;
            _scrollBehavior.Resistance = resistance;
        }

        public void AddMilestoneView(float progressPosition, IPlainTrailPreRoundMaximizedMilestoneView milestoneView)
        {
            // Example: 0.25 with a race length of 1000 gives X 250, measured from the start
            // placeholder because the view becomes its child.
            milestoneView.SetPosition(progressPosition * _raceLength);
            _startMilestonesPlaceholder.AddChild(milestoneView);
        }

        /// <summary>
        /// The popup behavior awaits these state transitions as its show and hide parts.
        /// </summary>
        public Task ShowAsync() => _popupStates.ToStateAsync("unwrap");

        public Task HideAsync() => _popupStates.ToStateAsync("wrap");

        public void ShowRewards() => _rewardStates.ToState("show");

        public void HideRewards() => _rewardStates.ToState("hide");

        protected override void OnDispose()
        {
            // The scroll subscription made in the constructor is removed before base disposal.
            _progressScrollAreaNode.Scroll -= OnProgressScrollAreaNodeOnScroll;
            base.OnDispose();
        }

        /// <summary>
        /// The scroll offsets are discarded; listeners read the node positions again instead.
        /// </summary>
        private void OnProgressScrollAreaNodeOnScroll(float _, float __)
        {
            Scrolled();
        }
    }
}
