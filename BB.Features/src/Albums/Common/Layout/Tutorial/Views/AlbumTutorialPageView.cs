/*
 * Tutorial page view with step dots and a sliding page strip. The constructor wires four buttons:
 * btn_next and btn_back raise the next and previous step events, back_btn raises
 * BackButtonClicked, and close_btn raises CloseClicked. It also marks dot 1 as current.
 * SetStepAsync highlights the new dot and slides the page node by one step offset. It keeps at
 * most one move animation and a cancellation source to stop the one before it. The controller
 * decides which buttons are enabled, and this view only sends the state events.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Infra;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Albums.Common.Layout.Tutorial.Views
{
    public class AlbumTutorialPageView : AlbumPageViewBase, IAlbumTutorialPageView
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not hit
        /// a null delegate.
        /// </summary>
        public event Action PreviousStepButtonClicked = delegate {  };
        public event Action NextStepButtonClicked = delegate {  };
        public event Action BackButtonClicked = delegate {  };

        private readonly ButtonNode _nextButton;
        private readonly ButtonNode _previousButton;
        private readonly ControlNode _dotsContainer;
        private MoveFromToPositionAction _moveAnimation;
        private CancellationTokenSource _moveAnimationCancellationTokenSource;

        public AlbumTutorialPageView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _nextButton = rootNode.FindById<ButtonNode>("btn_next");
            _nextButton.Clicked += () => NextStepButtonClicked();
            _previousButton = rootNode.FindById<ButtonNode>("btn_back");
            _previousButton.Clicked += () => PreviousStepButtonClicked();
            rootNode.FindById<ButtonNode>("back_btn").Clicked += () => BackButtonClicked();
            rootNode.FindById<ButtonNode>("close_btn").Clicked += RaiseCloseClicked;
            _dotsContainer = rootNode.FindById<ControlNode>("dots_container");
            SetDotsState(1);
        }

        /// <summary>
        /// The step offset is the position of placeholder_1, and the page is placeholder_0. Forward
        /// moves subtract the offset and backward moves add it. If an animation is still running,
        /// the target builds on its EndValue rather than the current position. With an offset of
        /// (800,0) from (0,0), two quick next clicks end at (-1600,0), not part way.
        /// </summary>
        public async Task SetStepAsync(int previousStep, int currentState)
        {
            SetDotsState(currentState);
            var page = _rootNode.FindById<AbstractNode>("placeholder_0");
            var pageTransform = page.TransformModel;
            var dotPosition = _rootNode.FindById<AbstractNode>("placeholder_1").TransformModel.Position;
            var toPosition = _moveAnimation is null || _moveAnimation.IsDone
                ? (previousStep < currentState ? pageTransform.Position - dotPosition : pageTransform.Position + dotPosition)
                : (previousStep < currentState ? _moveAnimation.EndValue - dotPosition : _moveAnimation.EndValue + dotPosition);
            await CreateMoveAnimationAsync(page, toPosition);
        }

        public void EnablePreviousStepButton() => _previousButton.StateMachine.SendEvent(new ParamEvent<string>("up"));
        public void ShowLetsPlayButton()
        {
            // The "up1" event can change the widget state. If the button was showing before, it is
            // put back to Show afterwards.
            var wasButtonShown = _nextButton.WidgetState == WidgetState.Show;
            _nextButton.StateMachine.SendEvent(new ParamEvent<string>("up1"));
            if (wasButtonShown)
                _nextButton.ToWidgetState(WidgetState.Show);
        }

        public void HideLetsPlayButton() => _nextButton.StateMachine.SendEvent(new ParamEvent<string>("up"));

        /// <summary>
        /// Counts every node in the dots container whose id matches the dot_ pattern.
        /// </summary>
        public int GetStepsCount() => _dotsContainer.FindByIdPattern<AbstractNode>("dot_").Count();

        public void DisablePreviousStepButton() => _previousButton.StateMachine.SendEvent(new ParamEvent<string>("dis"));

        /// <summary>
        /// Assumes the container's children are exactly dot_1 to dot_n. Only the dot equal to
        /// currentState gets "show", and every other dot gets "default".
        /// </summary>
        private void SetDotsState(int currentState)
        {
            for (var i = 0; i < _dotsContainer.Children.Count; i++)
            {
                var step = i + 1;
                var dot = _dotsContainer.FindById<IControlComponentHolder>($"dot_{step}");
                var state = step == currentState ? "show" : "default";
                dot.StateMachine.SendEvent(new ParamEvent<string>(state));
            }
        }

        private async Task CreateMoveAnimationAsync(AbstractNode node, Vector2D toPosition)
        {
            // Cancelling the earlier token stops any move still in progress. The new move starts
            // from wherever the node is now.
            _moveAnimationCancellationTokenSource?.Cancel();
            _moveAnimationCancellationTokenSource = new CancellationTokenSource();
            // Moves over 500 with a quad ease-in curve. The action runs on the dots container but
            // moves the given page node.
            _moveAnimation = new MoveFromToPositionAction(node, node.TransformModel.Position, toPosition);
            _moveAnimation
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Quad.EaseInOnUnitIntervalDelegate)
                .WithDuration(500f);
            _moveAnimation.Begin();
            await _dotsContainer.StartActionAsync(_moveAnimation, _moveAnimationCancellationTokenSource.Token);
        }
    }
}
