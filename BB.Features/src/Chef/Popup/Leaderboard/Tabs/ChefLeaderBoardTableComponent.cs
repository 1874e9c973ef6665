/*
 * Drives a scrollable leaderboard table of user view models. It keeps a floating copy of the
 * current user's row docked in a top or bottom container whenever that row is scrolled out of
 * sight, and shows top and bottom scroll buttons according to the scroll offset. It can also
 * animate a "flying" copy of the user's row from an old place to a new one while scrolling the
 * table along with it. SetData must run first, because it sets the row height, the floating view
 * and the current user that every later method uses. PrepareForPlayChangePlaceAnimation must
 * precede PlayChangePlaceAnimationAsync. Scroll events update the cached offset, then the floating
 * view, then the buttons; programmatic offset changes suspend this through IgnoreTableEvents.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using Ioc;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderBoardTableComponent : IChefLeaderBoardTableComponent
    {
        /// <summary>
        /// Number of rows left above the target place when centering on it, so the place lands in
        /// the third visible row rather than at the top.
        /// </summary>
        private const int PlacesOffsetToCenter = 2;

        private readonly IChefLeaderBoardViewsFactory _viewsFactory;
        private readonly IChefLeaderBoardSoundPlayer _chefLeaderBoardSoundPlayer;
        private readonly TableNode _table;
        private readonly IControlComponentHolder _scrollBarStates;
        private readonly ContainerNode _floatingTopContainer;
        private readonly ContainerNode _floatingBottomContainer;
        private readonly IControlComponentHolder _topButtonStates;
        private readonly IControlComponentHolder _bottomButtonStates;
        /// <summary>
        /// Captured right after the table is built so SwitchToDefaultMode can undo the shrink
        /// applied by SwitchToOutOfTableMode.
        /// </summary>
        private readonly Size _tableDefaultViewportSize;

        /// <summary>
        /// The floating view is created once per SetData and moved between the two floating
        /// containers. The flying view exists only during a place-change animation.
        /// </summary>
        private ChefLeaderBoardUserItemView _floatingView;
        private ChefLeaderBoardUserItemView _flyingView;

        /// <summary>
        /// False when the current user is absent from the list. In that case the floating view
        /// stays docked at the bottom and HandleFloatingView does nothing.
        /// </summary>
        private bool _isUserInTable;
        private bool _pinnedToBottom;
        private bool _pinnedToTop;
        private ScrollButtonState _topButtonState;
        private ScrollButtonState _bottomButtonState;
        /// <summary>
        /// Content Y of the top edge and bottom edge of the user's row. Crossing these values
        /// against the viewport decides when the floating view docks.
        /// </summary>
        private int _verticalOffsetToPinToTop;
        private int _verticalOffsetToPinToBottom;

        private Vector2D _currentOffset;
        private int _rowHeight;
        private LeaderBoardUserViewModel _currentUserViewModel;

        /// <summary>
        /// Set by PrepareForPlayChangePlaceAnimation and both cleared after the animation.
        /// CancelScrolling clears only the end value, which makes a later
        /// PlayChangePlaceAnimationAsync return early.
        /// </summary>
        private float? _startScrollPosition;
        private float? _endScrollPosition;

        private int _scrollFromPlace;
        private int _scrollToPlace;
        private int _previousChefRank;
            
        public event Action<SwipeDirection> Swiped = delegate { };

        public ChefLeaderBoardTableComponent(ContainerNode rootNode, IChefLeaderBoardViewsFactory viewsFactory, 
            ScreenSettings screenSettings, IChefLeaderBoardSoundPlayer chefLeaderBoardSoundPlayer)
        {
            _viewsFactory = viewsFactory;
            _chefLeaderBoardSoundPlayer = chefLeaderBoardSoundPlayer;

            _floatingBottomContainer = rootNode.FindByIdAndVerify<ContainerNode>("floating_bottom_ph");
            _floatingTopContainer = rootNode.FindByIdAndVerify<ContainerNode>("floating_top_ph");
            _scrollBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scrollbar_mc");
            _topButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_top_position");
            _bottomButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_bottom_position");

            ContainerNode tableContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("table_ph");
            // The table is created at the placeholder's bounds and added as its child, so its
            // coordinates are relative to that placeholder.
            _table = CreateTableNode(rootNode.Game, tableContainerNode.BoundingRect);
            tableContainerNode.AddChild(_table);
            _tableDefaultViewportSize = _table.ViewportSize;

            _table.VerticalBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            // Horizontal swipes on the table are re-raised as the public Swiped event with a
            // direction.
            var swipeHandler = new HorizontalSwipeHandler(screenSettings.ResolutionHeight);
            _table.AttachSwipeHandler(swipeHandler);
            _table.VerticalBar.TouchEvent += OnVerticalBarTouchEvent;

            swipeHandler.Next += delegate { Swiped(SwipeDirection.ToNext); };
            swipeHandler.Previous += delegate { Swiped(SwipeDirection.ToPrevious); };

            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_top").Clicked += ScrollToTop;
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_bottom").Clicked += ScrollToBottom;
        }

        public IChefLeaderBoardFloatingUserView FloatingView => _floatingView;

        /// <summary>
        /// Largest valid content offset. It is 0 when all rows fit in the viewport, so clamping
        /// against it never yields a negative range.
        /// </summary>
        private int ScrollOffsetMax =>
            Math.Max(0, _table.ContentSize.Height - _table.ViewportSize.Height);

        public void SetData(LeaderBoardUserViewModel[] usersList, LeaderBoardUserViewModel currentUser,
            int previousChefRank)
        {
            _currentUserViewModel = currentUser;
            _previousChefRank = previousChefRank;
            _table.DataModel = new SimpleListModel<LeaderBoardUserViewModel>(usersList);
            // Only the first row's height is read. Every offset below multiplies places by this
            // single value.
            _rowHeight = _table.RowHeight(0);

            _floatingView = _viewsFactory.CreateTableItemView();
            _floatingView.SetData(currentUser, 0);
            // Example: the user at index 3 with a row height of 80 gives a top pin offset of 240
            // and a bottom pin offset of 320.
            int userPosition = usersList.IndexOf(u => u.UserModel.Id == currentUser.UserModel.Id);
            if (userPosition < 0)
            {
                SwitchToOutOfTableMode();
            }
            else
            {
                _isUserInTable = true;
                _verticalOffsetToPinToTop = userPosition * _rowHeight;
                _verticalOffsetToPinToBottom = (userPosition + 1) * _rowHeight;
            }

            // Evaluated after any viewport shrink from out-of-table mode, so the scroll bar
            // reflects the reduced viewport.
            SetScrollBarVisibility(_table.ViewportSize.Height < _table.ContentSize.Height);
            // Scroll handlers are attached only here, so scrolling before SetData updates neither
            // the floating view nor the buttons.
            SubscribeToTableScrollEvents();
        }

        public void CenterOnPlace(int place)
        {
            // The offset jumps with handlers detached, so neither _currentOffset, the floating
            // view nor the buttons react. ScrollToPlace instead animates with handlers active.
            using (IgnoreTableEvents())
            {
                _table.ContentOffset = new Vector2D(0, GetContentOffsetToCenteredPlace(place));
            }
        }

        public void ScrollToPlace(int place)
        {
            _table.ScrollTo(new Vector2D(0, GetContentOffsetToCenteredPlace(place)));
        }

        public Task BlinkAsync()
        {
            _chefLeaderBoardSoundPlayer.PlayPositionBlinked();
            return _currentUserViewModel.TriggerBlinkAsync();
        }

        public void PrepareForPlayChangePlaceAnimation(int fromPlace, int toPlace)
        {
            // The extra place allows one position past the last row. For example, 50 rows permit
            // places 1 to 51.
            var rowCount = _table.DataModel.RowsCount + 1;
            _scrollFromPlace = MathHelper.Clamp(fromPlace, 1, rowCount);
            _scrollToPlace = MathHelper.Clamp(toPlace, 1, rowCount);
            _flyingView = CreateAndAddFlyingView();
            // Example: from place 10 with a row height of 80, the flying view starts at content Y
            // 720.
            _flyingView.VerticalPosition = _rowHeight * (_scrollFromPlace - 1);

            // An absent user had a shrunken viewport and a bottom-docked floating view; both are
            // undone so the animation uses the full table height.
            if (!_isUserInTable)
            {
                SwitchToDefaultMode();
            }

            (_startScrollPosition, _endScrollPosition) = GetScrollPositions(_scrollFromPlace, _scrollToPlace);
            // The floating view is detached as well, so during the animation only the flying view
            // represents the user.
            using (IgnoreTableEvents())
            {
                _table.ContentOffset = new Vector2D(0, _startScrollPosition.Value);
                RemoveFloatingView();
            }
        }

        public async Task PlayChangePlaceAnimationAsync(ChefLeaderBoardTableComponentConfig config, CancellationToken token)
        {
            // Nothing happens unless PrepareForPlayChangePlaceAnimation ran and its positions have
            // not been cleared since.
            if (_startScrollPosition == null || _endScrollPosition == null || _flyingView == null)
            {
                return;
            }

            var duration = GetDuration(_scrollFromPlace, _scrollToPlace, config);
            // Both animators share one duration and easing, so the row movement and the scroll
            // stay in step.
            var tweener = Quad.EaseOutOnUnitIntervalDelegate;
            var flyAnimator = new Animator(_flyingView.Content.GetFramePulse());
            flyAnimator.LinearInterpolation(duration, _flyingView.VerticalPosition,
                _rowHeight * (_scrollToPlace - 1), p => { _flyingView.VerticalPosition = p; }, tweener);
            var scrollAnimator = new Animator(_flyingView.Content.GetFramePulse());
            scrollAnimator.LinearInterpolation(duration, _startScrollPosition.Value, _endScrollPosition.Value,
                p => { _table.ContentOffset = new Vector2D(0, p); }, tweener);
            // Handlers stay detached for the whole animation, so the scripted offsets do not dock
            // the floating view or toggle the buttons.
            using (IgnoreTableEvents())
            using (scrollAnimator)
            using (flyAnimator)
            {
                _chefLeaderBoardSoundPlayer.PlayPositionChanged();
                await PlayChangePlaceAnimationInternalAsync(_flyingView, flyAnimator, scrollAnimator).WithFastCancellationSafe(token);
            }

            // Out-of-table mode is restored after the animation, which docks the floating view at
            // the bottom again.
            if (!_isUserInTable)
            {
                SwitchToOutOfTableMode();
            }

            _endScrollPosition = _startScrollPosition = null;
            _flyingView.RemoveFromParent();
        }

        /// <summary>
        /// Example: min 200, max 1000 and 8 positions for max, moving from place 3 to place 7. The
        /// total of 4 gives 200 + 800/8*3 = 500; any total above 8 returns 1000, and a total of 1
        /// returns the minimum.
        /// </summary>
        private static int GetDuration(int fromPlace, int toPlace, ChefLeaderBoardTableComponentConfig config)
        {
            var total = Math.Abs(fromPlace - toPlace);
            if (total > config.PositionsForMaxDuration)
            {
                return config.MaxDuration;
            }

            return config.MinDuration + (config.MaxDuration - config.MinDuration)/config.PositionsForMaxDuration * (total - 1);
        }

        /// <summary>
        /// Both ends use the centering offset. When either place is the extra place past the last
        /// row, one row height is added to that end only, after clamping, so it can exceed
        /// ScrollOffsetMax by one row.
        /// </summary>
        private (float, float) GetScrollPositions(int fromPlace, int toPlace)
        {
            var maxRowNumber = _table.DataModel.RowsCount + 1;
            var startScroll = GetContentOffsetToCenteredPlace(fromPlace);
            var endScroll = GetContentOffsetToCenteredPlace(toPlace);
            if (fromPlace == maxRowNumber)
            {
                startScroll += _rowHeight;
            }
            else if (toPlace == maxRowNumber)
            {
                endScroll += _rowHeight;
            }

            return (startScroll, endScroll);
        }

        /// <summary>
        /// The viewport shrinks by the top floating container's height, and the floating view is
        /// docked at the bottom without any offset check.
        /// </summary>
        private void SwitchToOutOfTableMode()
        {
            _table.ViewportSize = new Size(_tableDefaultViewportSize.Width,
                _tableDefaultViewportSize.Height - _floatingTopContainer.BoundingRect.Height);
            _pinnedToBottom = true;
            _floatingBottomContainer.AddChild(_floatingView);
        }

        /// <summary>
        /// The floating view is detached only if it was docked at the bottom; a top-docked view is
        /// left in place.
        /// </summary>
        private void SwitchToDefaultMode()
        {
            _table.ViewportSize = _tableDefaultViewportSize;
            if (_pinnedToBottom)
            {
                _pinnedToBottom = false;
                _floatingBottomContainer.RemoveChild(_floatingView);
            }
        }

        /// <summary>
        /// The flying copy starts with the previous rank and is added to the table content, so it
        /// scrolls with the rows. The maximum draw order places it above those rows.
        /// </summary>
        private ChefLeaderBoardUserItemView CreateAndAddFlyingView()
        {
            var view = _viewsFactory.CreateTableItemView();
            view.SetData(_currentUserViewModel, 0);
            view.SetupRank(true, _previousChefRank);
            view.SetupVisibility(false);
            view.Content.DrawOrder = int.MaxValue;
            _table.AddContent(view.Content);
            return view;
        }

        private void SubscribeToTableScrollEvents()
        {
            _table.Scroll += TableOnScroll;
            _table.ScrollToBehaviour.ScrollFinished += OnScrollFinished;
            _table.ScrollBehaviour.ScrollFinished += OnScrollFinished;
        }

        private void UnsubscribeFromTableScrollEvents()
        {
            _table.Scroll -= TableOnScroll;
            _table.ScrollToBehaviour.ScrollFinished -= OnScrollFinished;
            _table.ScrollBehaviour.ScrollFinished -= OnScrollFinished;
        }

        private void BlockTableEvents()
        {
            _table.BlockEvents = true;
            _table.VerticalBar.BlockEvents = true;
        }

        private void UnblockTableEvents()
        {
            _table.BlockEvents = false;
            _table.VerticalBar.BlockEvents = false;
        }

        /// <summary>
        /// Blocks input on the table and scroll bar and detaches the scroll handlers. Disposing the
        /// result reverses both, so wrap each programmatic offset change in a using block.
        /// </summary>
        private IDisposable IgnoreTableEvents()
        {
            BlockTableEvents();
            UnsubscribeFromTableScrollEvents();
            return new DisposableSource(() =>
            {
                UnblockTableEvents();
                SubscribeToTableScrollEvents();
            });
        }

        public void Dispose()
        {
            _floatingView.RemoveFromParentSafe();
            _floatingView.DisposeIfNotNull();

            UnsubscribeFromTableScrollEvents();
            _table.VerticalBar.TouchEvent -= OnVerticalBarTouchEvent;
        }

        /// <summary>
        /// Sequence: grow the row, move row and scroll together, switch to the final rank, shrink
        /// the row, then unhide the user's model.
        /// </summary>
        private async Task PlayChangePlaceAnimationInternalAsync(ChefLeaderBoardUserItemView flyingView, Animator flyAnimator, Animator scrollAnimator)
        {
            await flyingView.ScaleUpAsync();
            await Task.WhenAll(flyAnimator.AnimateAsync(), scrollAnimator.AnimateAsync());
            flyingView.SetupRank(_currentUserViewModel.ShouldShowRank, _currentUserViewModel.UserModel.Rank);
            await flyingView.ScaleDownAsync();
            _currentUserViewModel.IsHidden = false;
        }

        /// <summary>
        /// Example: row height 80 and place 10 give 80*(10-1-2) = 560, clamped to the range from 0
        /// to ScrollOffsetMax.
        /// </summary>
        private float GetContentOffsetToCenteredPlace(int place)
        {
            return MathHelper.Clamp(_rowHeight * (place - 1 - PlacesOffsetToCenter), 0, ScrollOffsetMax);
        }

        private void TableOnScroll(Vector2D newOffset)
        {
            // Repeated offsets are ignored so docking and button states are not re-evaluated
            // needlessly.
            if (Vector2D.Equals(ref _currentOffset, ref newOffset))
            {
                return;
            }

            _currentOffset = newOffset;
            HandleFloatingView();
            HandleScrollingButtons();
        }

        /// <summary>
        /// Resyncs the cached offset from the table, because programmatic moves with handlers
        /// detached leave it stale, then starts hiding the buttons.
        /// </summary>
        private void OnScrollFinished()
        {
            _currentOffset = _table.ContentOffset;
            HideAllVisibleButtonsWithDelay();
        }

        /// <summary>
        /// Stops both scroll behaviours. A prepared animation end takes priority as the final
        /// offset. Otherwise a bounce above the top snaps to 0 and returns before the buttons are
        /// touched. Overshoot past the bottom is clamped to ScrollOffsetMax.
        /// </summary>
        public void CancelScrolling()
        {
            _table.ScrollBehaviour.Cancel();
            _table.ScrollToBehaviour.Cancel();

            if (_endScrollPosition.HasValue)
            {
                _table.ContentOffset = new Vector2D(0, _endScrollPosition.Value);
                _endScrollPosition = null;
            }
            else if (_table.ContentOffset.Y < 0)
            {
                _table.ContentOffset = Vector2D.Zero;
                return;
            }

            int offsetMax = ScrollOffsetMax;
            if (_table.ContentOffset.Y > offsetMax)
            {
                _table.ContentOffset = new Vector2D(0, offsetMax);
            }

            _topButtonState = _bottomButtonState = ScrollButtonState.Hidden;
            _topButtonStates.ToState("default");
            _bottomButtonStates.ToState("default");
            _currentUserViewModel.IsHidden = false;
        }

        /// <summary>
        /// Releasing the scroll bar counts as the end of a scroll, so the buttons start their
        /// delayed hide.
        /// </summary>
        private void OnVerticalBarTouchEvent(WidgetNode node, AbstractTouchEvent e)
        {
            if (e is UpEvent)
            {
                OnScrollFinished();
            }
        }

        private TableNode CreateTableNode(Game game, Rectangle bounds)
        {
            var node = new TableNode(game)
            {
                BoundingRect = bounds,
                DefaultColumnResizeMode = ResizeMode.FitParent,
                DefaultRowResizeMode = ResizeMode.FitParent
            };
            // Bounceable scrolling can overshoot below 0 or above ScrollOffsetMax, which
            // CancelScrolling corrects.
            node.ScrollBehaviour = new BounceableScrollBehavior(framePulse: node.FramePulse);
            // Each LeaderBoardUserViewModel row is rendered with a view from the same factory that
            // produces the floating and flying copies.
            node.Binding = new TableNodeBindingBuilder().Add<LeaderBoardUserViewModel, ChefLeaderBoardUserItemView>(_viewsFactory.CreateTableItemView).Build();
            return node;
        }

        private void SetScrollBarVisibility(bool isVisible)
        {
            _scrollBarStates.ToState(isVisible ? "show" : "hide");
        }

        private void ScrollToTop()
        {
            _chefLeaderBoardSoundPlayer.PlayScrollButtonClicked();
            _table.ScrollTo(Vector2D.Zero);
        }

        private void ScrollToBottom()
        {
            _chefLeaderBoardSoundPlayer.PlayScrollButtonClicked();
            _table.ScrollTo(new Vector2D(0, ScrollOffsetMax));
        }

        /// <summary>
        /// Top docking is checked first and returns on any change, so bottom docking is evaluated
        /// only when the top state is unchanged. Example: with a top pin of 240, an offset of 250
        /// docks the view at the top. With a bottom pin of 320, a viewport of 200 and an offset of
        /// 100, the visible bottom is 300, below 320, so the view docks at the bottom.
        /// </summary>
        private void HandleFloatingView()
        {
            if (!_isUserInTable)
            {
                return;
            }

            if (_pinnedToTop && _currentOffset.Y <= _verticalOffsetToPinToTop)
            {
                _pinnedToTop = false;
                _floatingTopContainer.RemoveChild(_floatingView);
                return;
            }
            else if (!_pinnedToTop && _currentOffset.Y > _verticalOffsetToPinToTop)
            {
                _pinnedToTop = true;
                _floatingBottomContainer.RemoveChild(_floatingView);
                _floatingTopContainer.AddChild(_floatingView);
                return;
            }

            var viewMaxOffset = _currentOffset.Y + _table.ViewportSize.Height;
            if (_pinnedToBottom && _verticalOffsetToPinToBottom <= viewMaxOffset)
            {
                _pinnedToBottom = false;
                _floatingBottomContainer.RemoveChild(_floatingView);
            }
            else if (!_pinnedToBottom && _verticalOffsetToPinToBottom > viewMaxOffset)
            {
                _pinnedToBottom = true;
                _floatingTopContainer.RemoveChild(_floatingView);
                _floatingBottomContainer.AddChild(_floatingView);
            }
        }

        /// <summary>
        /// Detaches the floating view from whichever container currently holds it and clears both
        /// flags.
        /// </summary>
        private void RemoveFloatingView()
        {
            if (_pinnedToTop)
            {
                _pinnedToTop = false;
                _floatingTopContainer.RemoveChild(_floatingView);
            }

            if (_pinnedToBottom)
            {
                _pinnedToBottom = false;
                _floatingBottomContainer.RemoveChild(_floatingView);
            }
        }

        private void HandleScrollingButtons()
        {
            HandleTopButtonAppearance();
            HandleBottomButtonAppearance();
        }

        /// <summary>
        /// The "show" state is used when scrolled down while the floating view is not at the top,
        /// and "show2" when it is. Both revert to "hide" once the offset returns to 0 or less.
        /// </summary>
        private void HandleTopButtonAppearance()
        {
            if (_topButtonState != ScrollButtonState.PinnedToBorder && _currentOffset.Y > 0f && !_pinnedToTop)
            {
                _topButtonState = ScrollButtonState.PinnedToBorder;
                _topButtonStates.ToState("show");
            }

            if (_topButtonState != ScrollButtonState.PinnedToUser && _currentOffset.Y > 0f && _pinnedToTop)
            {
                _topButtonState = ScrollButtonState.PinnedToUser;
                _topButtonStates.ToState("show2");
            }

            if (_currentOffset.Y <= 0f && _topButtonState == ScrollButtonState.PinnedToBorder)
            {
                _topButtonState = ScrollButtonState.Hidden;
                _topButtonStates.ToState("hide");
            }

            if (_currentOffset.Y <= 0f && _topButtonState == ScrollButtonState.PinnedToUser)
            {
                _topButtonState = ScrollButtonState.Hidden;
                _topButtonStates.ToState("hide");
            }
        }

        private void HandleBottomButtonAppearance()
        {
            // Visible bottom edge in content coordinates; the button hides once it reaches the
            // content height.
            var offsetFromEnd = _currentOffset.Y + _table.ViewportSize.Height;
            if (_bottomButtonState != ScrollButtonState.PinnedToBorder && offsetFromEnd < _table.ContentSize.Height 
                && !_pinnedToBottom)
            {
                _bottomButtonState = ScrollButtonState.PinnedToBorder;
                _bottomButtonStates.ToState("show");
            }

            if (_bottomButtonState != ScrollButtonState.PinnedToUser && offsetFromEnd < _table.ContentSize.Height 
                && _pinnedToBottom)
            {
                _bottomButtonState = ScrollButtonState.PinnedToUser;
                _bottomButtonStates.ToState("show2");
            }

            if (offsetFromEnd >= _table.ContentSize.Height
                && _bottomButtonState == ScrollButtonState.PinnedToBorder)
            {
                _bottomButtonState = ScrollButtonState.Hidden;
                _bottomButtonStates.ToState("hide");
            }
            
            if (offsetFromEnd >= _table.ContentSize.Height
                && _bottomButtonState == ScrollButtonState.PinnedToUser)
            {
                _bottomButtonState = ScrollButtonState.Hidden;
                _bottomButtonStates.ToState("hide");
            }
        }

        /// <summary>
        /// The delayed hide variant is chosen to match whichever show state the button is in;
        /// hidden buttons are left alone.
        /// </summary>
        private void HideAllVisibleButtonsWithDelay()
        {
            if (_topButtonState == ScrollButtonState.PinnedToBorder)
            {
                _topButtonState = ScrollButtonState.Hidden;
                _topButtonStates.ToState("hide_with_delay");
            }
            else if (_topButtonState == ScrollButtonState.PinnedToUser)
            {
                _topButtonState = ScrollButtonState.Hidden;
                _topButtonStates.ToState("hide2_with_delay");
            }

            if (_bottomButtonState == ScrollButtonState.PinnedToBorder)
            {
                _bottomButtonState = ScrollButtonState.Hidden;
                _bottomButtonStates.ToState("hide_with_delay");
            }
            else if (_bottomButtonState == ScrollButtonState.PinnedToUser)
            {
                _bottomButtonState = ScrollButtonState.Hidden;
                _bottomButtonStates.ToState("hide2_with_delay");
            }
        }

        /// <summary>
        /// PinnedToBorder pairs with the "show" state and PinnedToUser with "show2", whichever
        /// floating position is active.
        /// </summary>
        private enum ScrollButtonState
        {
            Hidden,
            PinnedToBorder,
            PinnedToUser
        }
    }
}
