/*
 * Drives the pre-round progressive widget: it finds its child nodes by id in the supplied layout,
 * hosts a scrollable milestone map, and moves a roll component between "wrap" and "unwrap" states.
 * The caller fills the map through the Set*View methods, then pushes progress, the jackpot amount
 * and timing settings. SetProgress keeps the progress bar, the character and the road in step, and
 * scrolls the map to follow the character. Scrolling, paging and progress updates all refresh the
 * prev/next buttons and the jackpot tooltip from the map's current offset. Collapse happens on the
 * close button or after a timeout, and expansion happens on the unwrap button or on a call to
 * ShowExpandedWithAutoScrollAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone;
using BB.MonosyneExt.Utils;
using Core.Utils;
using ContentSystem.Scenes;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using AbstractAction = Monosyne.Actions.AbstractAction;
using FuncAction = Monosyne.Actions.FuncAction;
using Sequence = Monosyne.Actions.Sequence;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal class BingoProgressivePreRoundProgressWidgetView : UiControl, IBingoProgressivePreRoundProgressWidgetView
    {
        /// <summary>
        /// Starts with an empty handler, so OnUnwrapButtonClicked can raise it without a null
        /// check.
        /// </summary>
        public event Action UnwrappedManually;

        private readonly IControlComponentHolder _rollComponentHolder;
        private readonly ContainerNode _milestoneViewHolder;
        private readonly ProgressBarNode _progressBar;
        private readonly AbstractButtonNode _previousButton;
        private readonly AbstractButtonNode _nextButton;
        private readonly AbstractButtonNode _wrapButton;

        private readonly BingoProgressiveMilestoneMapView _milestoneMapView;
        private readonly AbstractTextRendererNode _jackpotTooltipText;
        private readonly AbstractNode _jackpotTooltip;
        
        /// <summary>
        /// Stays null until SetMilestoneCharacterView is called, and SetProgress skips the
        /// character while it is null.
        /// </summary>
        private IMilestoneProgressCharacterView _characterView;
        private IBingoProgressiveRoadProgressView _roadProgressView;
        
        /// <summary>
        /// Map x offset past which the jackpot tooltip is hidden, computed in
        /// SetJackpotTooltipShowInMapCoefficient.
        /// </summary>
        private float _jackpotTooltipShowInMapOffset;
        private int _progressBarAutoCollapseTimeoutMs;
        private float _autoScrollDurationMs;

        public BingoProgressivePreRoundProgressWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            UnwrappedManually = () => { };
            _wrapButton = rootNode.FindById<AbstractButtonNode>("close_btn");
            var unwrapButtonNode = rootNode.FindById<AbstractButtonNode>("unwrap_btn");
            _rollComponentHolder = rootNode.FindById<IControlComponentHolder>("roll_btn");
            _milestoneViewHolder = rootNode.FindById<ContainerNode>("milestones_progress_ph");
            _progressBar = rootNode.FindById<ProgressBarNode>("progress_mode");

            _wrapButton.Clicked += OnWrapButtonClicked;
            unwrapButtonNode.Clicked += OnUnwrapButtonClicked;
            
            var slideContainer = rootNode.FindById<ContainerNode>("slide_container");
            // The map is sized to the slide container's bounds and becomes that container's child
            // at the end of the constructor.
            _milestoneMapView = new BingoProgressiveMilestoneMapView(rootNode.Game, slideContainer.BoundingRect.Size());
            _jackpotTooltipText = rootNode.FindById<AbstractTextRendererNode>("jackpot_txt");
            _jackpotTooltip = rootNode.FindById<AbstractNode>("jackpot_arrow");

            _previousButton = rootNode.FindById<AbstractButtonNode>("prev_btn");
            _previousButton.Clicked += () => _milestoneMapView.PreviousPage();
            _nextButton = rootNode.FindById<AbstractButtonNode>("next_btn");
            _nextButton.Clicked += () => _milestoneMapView.NextPage();
            var scrollBar = rootNode.FindById<SpriteScrollBarNode>("scroll_bar");
            _milestoneMapView.ScrollBar = scrollBar;
            // Every scroll of the map refreshes the paging buttons and the tooltip visibility
            // through OnScroll.
            _milestoneMapView.Scroll += OnScroll;

            slideContainer.AddChild(_milestoneMapView);
        }

        public void SetProgress(ProgressModel progress, BingoProgressiveMilestoneModel currentMilestone)
        {
            // Sets the bar's range to the current milestone's start and end. A negative start is
            // clamped to 0, so start -5, value 3 and end 10 give a 0..10 bar filled to 3.
            _progressBar.Numeric.SetValues(
                Math.Max(0, currentMilestone.StartProgressPosition),
                progress.Value,
                currentMilestone.EndProgressPosition);

            if (_characterView != null)
            {
                _characterView.SetProgress(progress);
                // Scrolls the map so its content offset equals the character's x position, clamped
                // at 0, which keeps the character in view as progress changes.
                var characterMapOffset = Math.Max(_characterView.CharacterPosition.X, 0);
                _milestoneMapView.ContentOffset = new Vector2D(characterMapOffset, 0);
            }

            if (_roadProgressView != null)
            {
                _roadProgressView.SetProgress(progress.Value, progress.Max);
            }
        }

        public void SetMilestoneViews(IReadOnlyCollection<IMilestoneProgressView> views)
        {
            views.ForEach(_milestoneMapView.AddMilestone);
        }

        public void SetMilestoneSectionViews(IReadOnlyCollection<IBingoProgressiveMapSectionView> sections)
        {
            sections.ForEach(_milestoneMapView.AddMapSection);
            // Buttons are refreshed only after sections are added, because whether the map can
            // page depends on the sections it holds.
            UpdateNavigationButtons();
        }

        public void SetMilestoneCharacterView(IMilestoneProgressCharacterView characterView)
        {
            _characterView = characterView;
            _milestoneMapView.AddCharacter(_characterView);
        }

        public void SetMilestoneExpandedViews(IReadOnlyCollection<IMilestoneExpandedProgressView> expandedViews)
        {
            _milestoneMapView.AddMilestones(expandedViews);
        }

        /// <summary>
        /// Completes on whichever happens first: the close button is clicked, or the auto-collapse
        /// timeout elapses and the widget goes to the collapsed state.
        /// </summary>
        public async Task WaitForAutoCollapseAsync(CancellationToken token)
        {
            using (var waitForAutoCollapseSource = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                await Task.WhenAny(
                    TaskUtils.FromEventSafe(
                        e => _wrapButton.Clicked += e,
                        e => _wrapButton.Clicked -= e,
                        waitForAutoCollapseSource.Token),
                    new Sequence(
                            new EmptyIntervalAction(_progressBarAutoCollapseTimeoutMs),
                            new FuncAction(() => ShowCollapsedWidgetAsync()))
                        .StartActionAsync(_milestoneMapView.Content.GetFramePulse(),
                            waitForAutoCollapseSource.Token));
                // Cancelling the linked source stops whichever branch is still pending, which
                // unsubscribes the click handler or stops the delay sequence so it cannot collapse
                // the widget later.
                waitForAutoCollapseSource.Cancel();
            }
        }

        /// <summary>
        /// Jumps to the end page first, expands the widget, then animates back to the character
        /// over the configured duration. The task finishes when the map raises ScrollFinished.
        /// SetMilestoneCharacterView must have been called before this method.
        /// </summary>
        public async Task ShowExpandedWithAutoScrollAsync()
        {
            _milestoneMapView.ShowEndPage();
            await ShowExpandedWidgetAsync();
            _milestoneMapView.ScrollToPosition(new Vector2D(Math.Max(_characterView.CharacterPosition.X, 0f), 0f), _autoScrollDurationMs);
            await TaskUtils.FromEvent(e => _milestoneMapView.ScrollFinished += e, e => _milestoneMapView.ScrollFinished -= e);
        }

        public void SetJackpotAmount(long amount)
        {
            _jackpotTooltipText.TextRenderer.Text = amount.ToString();
        }

        public void SetJackpotTooltipShowInMapCoefficient(float coefficient)
        {
            // Converts the coefficient into a map offset using the map width as of this call; the
            // threshold is not recomputed later. For example, a width of 2000 and a coefficient of
            // 0.25 hide the tooltip once the offset passes 500.
            _jackpotTooltipShowInMapOffset = _milestoneMapView.MapWidth * coefficient;
            UpdateJackpotTooltip();
        }

        public void SetAutoCollapseTimeout(int autoCollapseTimeoutMs)
        {
            _progressBarAutoCollapseTimeoutMs = autoCollapseTimeoutMs;
        }

        public void SetAutoScrollDuration(float autoScrollDurationMs)
        {
            _autoScrollDurationMs = autoScrollDurationMs;
        }

        public void HidePromoReward()
        {
            _milestoneMapView.HidePromoReward();
        }

        public void SetRoadProgressView(IBingoProgressiveRoadProgressView roadProgressView)
        {
            _roadProgressView = roadProgressView;
            _milestoneMapView.AddRoadProgress(roadProgressView);
        }

        public void SetMapDrawOrder(BingoProgressiveMapDrawOrderModel mapDrawOrder)
        {
            _milestoneMapView.SetMapDrawOrder(mapDrawOrder);
        }

        private async void OnWrapButtonClicked()
        {
            await ShowCollapsedWidgetAsync();    
        }

        private async void OnUnwrapButtonClicked()
        {
            await ShowExpandedWidgetAsync();
            // Raised only after the expand transition has finished, and only for the button path,
            // not for ShowExpandedWithAutoScrollAsync.
            UnwrappedManually();
        }

        private void OnScroll()
        {
            UpdateNavigationButtons();
            UpdateJackpotTooltip();
        }

        private Task ShowCollapsedWidgetAsync()
        {
            return _rollComponentHolder.ToStateAsync("wrap");
        }

        private Task ShowExpandedWidgetAsync()
        {
            // Buttons are updated before the state change so they are correct as soon as the
            // widget becomes visible.
            UpdateNavigationButtons();
            return _rollComponentHolder.ToStateAsync("unwrap");
        }

        private void UpdateNavigationButtons()
        {
            // Each button shows "up" when the map can page in that direction and "hide" otherwise.
            _previousButton.ToState(_milestoneMapView.CanScrollPreviousPage ? "up" : "hide");
            _nextButton.ToState(_milestoneMapView.CanScrollNextPage ? "up" : "hide");
        }

        private void UpdateJackpotTooltip()
        {
            // Uses a strict comparison, so the tooltip is still visible when the offset exactly
            // equals the threshold.
            _jackpotTooltip.Hidden = _milestoneMapView.ContentOffset.X > _jackpotTooltipShowInMapOffset;
        }
    }
}
