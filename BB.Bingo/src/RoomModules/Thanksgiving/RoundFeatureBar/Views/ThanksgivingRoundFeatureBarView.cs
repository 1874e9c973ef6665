/*
 * Outer feature bar that holds the boost timer, a placeholder for the content view and the node
 * that flying bingo items target. The boost-state and bingo-state methods forward to the content
 * view, so SetContentView must run before any of them. SetBoostState also shows or hides the
 * timer.
 */
using System;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views
{
    internal class ThanksgivingRoundFeatureBarView : UiControl, IThanksgivingRoundFeatureBarView
    {
        private readonly AbstractNode _targetNode;
        private readonly ContainerNode _contentPlaceholder;
        private readonly IControlComponentHolder _timerStates;
        private IThanksgivingRoundFeatureBarContentView _contentView;

        public ThanksgivingRoundFeatureBarView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var boostTimerNode =
                rootNode.FindById<ControlNode>("boost_timer");
            // The timer component wraps the "boost_timer" node and starts at zero; the same node
            // is the state holder that shows or hides the timer.
            BoostTimerView = new BoostTimerComponent(boostTimerNode);
            BoostTimerView.SetTime(TimeSpan.Zero);
            _timerStates = boostTimerNode;
            _contentPlaceholder =
                _rootNode.FindById<ContainerNode>("bar_mode_ph");
            _targetNode = rootNode.FindById<AbstractNode>("target_ph");
        }

        public IBoostTimerView BoostTimerView { get; }

        /// <summary>
        /// World position of "target_ph"; the controller flies bingo items to this point.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        public void SetContentView(IThanksgivingRoundFeatureBarContentView contentView)
        {
            // Placed under "bar_mode_ph"; a second call adds another child and replaces the
            // reference that forwarding uses.
            _contentPlaceholder.AddChild(contentView);
            _contentView = contentView;
        }

        public void SetBoostState(bool isBoostActive)
        {
            // "show" or "hide" for the timer, then the same flag is passed on so the content view
            // switches presentation.
            _timerStates.ToState(isBoostActive
                ? "show"
                : "hide");
            _contentView.SetBoostState(isBoostActive);
        }

        public void SetNoBingoState()
        {
            _contentView.SetNoBingoState();
        }

        public void SetOneBingoState()
        {
            _contentView.SetOneBingoState();
        }

        public void SetMultipleBingoState(int bingoCount)
        {
            _contentView.SetMultipleBingoState(bingoCount);
        }
    }
}
