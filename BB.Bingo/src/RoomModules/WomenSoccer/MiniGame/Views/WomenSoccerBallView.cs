/*
 * A UI control that plays the ball's animations by switching states on the "ball" holder. The ball
 * node is moved toward a target by a move action that runs on the holder's frame clock. FlyAsync
 * sets the direction bar, then runs the move and the "kick" state together. After that it either
 * plays "scored", or, when given a rebound target, moves the ball there during the "hitted" state.
 * ReadyToKickBall is raised from a scene event, and Reset returns every state holder to its
 * initial state.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Assets;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne;

    internal class WomenSoccerBallView : UiControl, IWomenSoccerBallView
    {
        private readonly IFramePulse _framePulse;

        private readonly ContainerNode _ballNode;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _ballStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _ballFlyProgressStates;
        private readonly ProgressBarNode _ballDirectionProgress;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _scoredBallStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _hittedBallStates;

        public WomenSoccerBallView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _ballNode = rootNode.FindByIdAndVerify<ContainerNode>("ball");
            _ballStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("ball");
            // This frame clock drives the move actions in FlyAsync and ShowBallHitAsync.
            _framePulse = _ballStates.FramePulse;

            _ballFlyProgressStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("ball_fly_progress");
            _ballDirectionProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("kick_ball");
            _scoredBallStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("scored_ball");
            _hittedBallStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("hitted_ball");

            // The scene event "onBallReadyToFly" on the ball node is forwarded as ReadyToKickBall.
            _ballNode.AddEventHandler("onBallReadyToFly", _ => ReadyToKickBall?.Invoke());
        }

        public event Action ReadyToKickBall = () => { };

        /// <summary>
        /// Declared async void, so callers cannot await it. The visibility state and the boost look
        /// are started together on the same holder.
        /// </summary>
        public async void Show(bool isBoostActive)
        {
            await Task.WhenAll(
                _ballStates.ToStateAsync("show"),
                _ballStates.ToStateAsync(isBoostActive ? "show_boost" : "no_boost"));
        }

        public void SetReadyToKickState()
        {
            _ballStates.ToState("ready");
        }

        public void Reset()
        {
            _ballStates.ToState("default");
            // The boost look is set apart from the base state, as in Show, so both are reset.
            _ballStates.ToState("no_boost");
            _scoredBallStates.ToState("reset");
            _hittedBallStates.ToState("reset");
            _ballFlyProgressStates.ToState("reset");
        }

        public async Task FlyAsync(AbstractNode targetNode, int durationMs, float arrowProgress, AbstractNode reboundTargetNode, CancellationToken token)
        {
            // The aim value goes to the "kick_ball" bar before the flight, so the ball's direction
            // display matches where the player aimed.
            _ballDirectionProgress.Numeric.Value = arrowProgress;

            await Task.WhenAll(
                ActionUtils.StartActionAsync(
                    ActionHelpers.GetMoveAction(_ballNode, targetNode, durationMs),
                    _framePulse,
                    token),
                _ballStates.ToStateAsync("kick"));

            // If cancelled after the flight, neither the scored nor the rebound sequence plays.
            if (token.IsCancellationRequested)
                return;

            // A null rebound target means a goal: "scored" plays, then the ball returns to
            // "default".
            if (reboundTargetNode == null)
            {
                await _ballStates.ToStateAsync("scored");
                _ballStates.ToState("default");
            }
            else
            {
                await ShowBallHitAsync(reboundTargetNode, token);
            }
        }

        private async Task ShowBallHitAsync(AbstractNode reboundTargetNode, CancellationToken token)
        {
            // The boost look is dropped before the rebound plays.
            _ballStates.ToState("no_boost");
            await Task.WhenAll(
                ActionUtils.StartActionAsync(
                    ActionHelpers.GetMoveAction(_ballNode, reboundTargetNode, _ballStates.FindStateDuration("hitted")),
                    _framePulse,
                    token),
                _ballStates.ToStateAsync("hitted"));

            // Reached even when the token was cancelled during the rebound, because there is no
            // check here.
            _ballStates.ToState("default");
        }
    }
}
