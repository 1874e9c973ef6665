/*
 * Drives a paged rules slider found by node ids under the given root. The page count is the number
 * of children in the dots container, and pages are numbered from 1. Button clicks are only
 * forwarded as events, so the caller decides which page to show and then calls ShowPageAsync.
 * ShowPageAsync updates the page and dots, disables both buttons, and slides the pages node by the
 * second placeholder's position as an offset. After the move it restores the buttons for the new
 * page. Starting a new move cancels the one still running.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Actions;
using Monosyne.Actions.Interval;
using BB.MonosyneExt.Utils;
using Monosyne.Utils.Tweeners;
using Monosyne;

namespace BB.Features.Views.Components
{
    internal class RulesSliderComponent : IRulesSliderComponent
    {
        private const int FirstPage = 1;
        private const int MoveAnimationDurationInMs = 500;

        public event Action NextButtonClicked = delegate {};
        public event Action PreviousButtonClicked = delegate {};

        /// <summary>
        /// Ranges from 1 to _stepsCount. It is updated before the animation starts, so it already
        /// shows the target page while the pages are still moving.
        /// </summary>
        public int CurrentPage { get; private set; } = FirstPage;

        private readonly ControlNode _dotsContainer;
        private readonly ButtonNode _nextButton;
        private readonly ButtonNode _previousButton;

        private readonly AbstractNode _pagesPlaceholder;
        private readonly AbstractNode _moveToPlaceholder;

        private readonly int _stepsCount;

        private MoveFromToPositionAction _moveAnimation;
        private CancellationTokenSource _moveAnimationCancellationTokenSource;

        public RulesSliderComponent(ContainerNode rootNode)
        {
            _previousButton = rootNode.FindById<ButtonNode>("btn_back");
            _dotsContainer = rootNode.FindById<ControlNode>("dots_container");
            _nextButton = rootNode.FindById<ButtonNode>("btn_next");

            _pagesPlaceholder = rootNode.FindById<AbstractNode>("placeholder_0");
            _moveToPlaceholder = rootNode.FindById<AbstractNode>("placeholder_1");

            // Clicks do not change the page here; a subscriber has to call ShowPageAsync.
            _nextButton.Clicked += () => NextButtonClicked();
            _previousButton.Clicked += () => PreviousButtonClicked();

            // One page per dot, and the dots must be named dot_1 to dot_N for SetDotsState to find
            // them.
            _stepsCount = _dotsContainer.Children.Count;

            SetDotsState(FirstPage);
            UpdateNavigationButtonsState();
        }

        public async Task ShowPageAsync(int pageNum)
        {
            int prevPage = CurrentPage;
            CurrentPage = pageNum;
            SetDotsState(pageNum);

            var pagesPosition = _pagesPlaceholder.TransformModel.Position;
            var moveTo = _moveToPlaceholder.TransformModel.Position;

            // The move starts from the previous animation's target rather than the node's current
            // position, so a page change during a running slide adds to where that slide was
            // heading. Before any animation has run, the node's current position is used.
            var pagesMovedPosition = _moveAnimation?.EndValue ?? pagesPosition;

            // The pages always move by exactly one offset, whatever the distance between the
            // pages. For example, with pages at (0,0) and the offset at (400,0), going forward
            // targets (-400,0), and going back from there targets (0,0).
            var movePages = prevPage < CurrentPage
                ? pagesMovedPosition - moveTo
                : pagesMovedPosition + moveTo;

            // Both buttons stay disabled while the slide runs and are set for the new page only
            // after the await returns.
            DisableButtons();
            await CreateMoveAnimationAsync(_pagesPlaceholder, movePages);
            UpdateNavigationButtonsState();
        }

        private void UpdateNavigationButtonsState()
        {
            // The back button is disabled on the first page and the next button on the last;
            // otherwise each is put in its enabled state.
            _previousButton.ToState(CurrentPage == FirstPage ? "dis" : "up");
            _nextButton.ToState(CurrentPage == _stepsCount ? "dis" : "up");
        }

        private async Task CreateMoveAnimationAsync(AbstractNode node, Vector2D toPosition)
        {
            // Cancels any slide still in progress before a new token source is created for this
            // one.
            _moveAnimationCancellationTokenSource?.Cancel();
            _moveAnimationCancellationTokenSource = new CancellationTokenSource();

            // The animation starts from the node's actual position, which may be partway through a
            // cancelled slide, and ends at the computed target.
            _moveAnimation = new MoveFromToPositionAction(node, node.TransformModel.Position, toPosition);
            _moveAnimation.WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Quad.EaseInOnUnitIntervalDelegate)
                .WithDuration(MoveAnimationDurationInMs);

            _moveAnimation.Begin();

            // The action is started through the dots container, but it moves the node passed to
            // it.
            await _dotsContainer.StartActionAsync(_moveAnimation, _moveAnimationCancellationTokenSource.Token);
        }

        private void SetDotsState(int currentState)
        {
            for (var index = 0; index < _stepsCount; index++)
            {
                var pageNumber = index + 1;
                var dot = _dotsContainer.FindById<Monosyne.Scene.Components.IControlComponentHolder>($"dot_{pageNumber}");

                // Only the dot for the current page is shown as active; all the others are set to
                // the default state.
                var state = pageNumber == currentState ? "show" : "default";
                dot.ToState(state);
            }
        }

        private void DisableButtons()
        {
            _previousButton.ToState("dis");
            _nextButton.ToState("dis");
        }
    }
}
