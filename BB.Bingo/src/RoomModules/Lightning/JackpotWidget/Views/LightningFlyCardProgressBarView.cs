/*
 * Plays a fly item in three steps on one state holder: a start state, a move between two points
 * timed by the idle state, and a complete state. Each method returns a task that ends when its
 * state change or move ends, so a caller can await them in turn.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
    internal class LightningFlyCardProgressBarView : UiControl, ILightningFlyCardProgressBarView
    {
        private readonly IFramePulse _framePulse;
        private readonly IControlComponentHolder _rootStates;

        public LightningFlyCardProgressBarView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _framePulse = Content.GetFramePulse();
            // All three steps switch states on this single holder, found by the id item_fly.
            _rootStates = rootNode.FindById<IControlComponentHolder>("item_fly");
        }

        public Task ShowStartFlyAnimationAsync(CancellationToken token)
        {
            return _rootStates.ToStateAsync("start");
        }

        public Task FlyToAsync(Vector2D from, Vector2D to, CancellationToken token)
        {
            // The idle state sets the visual, and its length is used as the flight time.
            _rootStates.ToState("idle");
            
            // The move runs on the frame pulse and receives the caller's token.
            return Content.GetMoveAction(from, to, _rootStates.FindStateDuration("idle"))
                .StartActionAsync(_framePulse, token);
        }

        public Task ShowFinishFlyAnimationAsync(CancellationToken token)
        {
            return _rootStates.ToStateAsync("complete");
        }
    }
}
