/*
 * Progress map that scrolls horizontally, built on a TableNode whose cells are equal sections,
 * each the size of the root node. Progress maps linearly to content offset through _pointWidth,
 * the width of one progress point. SetupProgress must run before any scrolling: it builds the
 * sections, sets the starting offset and installs the manual scroll behavior when asked.
 * ScrollToProgressAsync animates toward a target, and OnMapScroll receives each table position,
 * turns it back into Progress, updates the optional scroll bar, raises ScrollEvent and completes
 * the pending scroll task once the end point is reached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Models;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Views;
using BB.MonosyneExt;
using BB.Features.Infra;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.ScrollableMap
{
    internal partial class CatchAndFireScrollableMapComponent : ICatchAndFireScrollableMapComponent
    {
        #region Consts

        /// <summary>
        /// Row count passed to the table model; every section goes into this count of rows.
        /// </summary>
        private const int ScrollRowsAmount = 1;

        #endregion

        #region Private members

        private readonly TableNode _sectionsTable;
        private readonly Size _sectionSize;

        /// <summary>
        /// Completed when a scroll reaches its end point or when a newer scroll replaces it. It
        /// starts non-null, so ScrollToProgressAsync can call TrySetResult on it without a check.
        /// </summary>
        private TaskCompletionSource<Unit> _scrollTaskSource;

        private float _pointWidth;
        private float _scrollOffset;
        private float _scrollProgress;
        /// <summary>
        /// Offset at which an automatic scroll counts as finished. Only ScrollToProgressAsync sets
        /// it.
        /// </summary>
        private double _scrollThreshold;
        private AbstractScrollBarNode _scrollBarNode;

        private bool _isManualScrollEnabled;

        #endregion

        #region Constructors

        public CatchAndFireScrollableMapComponent(ContainerNode root)
        {
            _scrollTaskSource = new TaskCompletionSource<Unit>();

            _sectionSize = root.BoundingRect.Size();
            // Column width and row height equal the root size, so each section fills the visible
            // area.
            _sectionsTable = new TableNode(root.Game, null)
            {
                BoundingRect = new Rectangle(_sectionSize),
                DefaultColumnWidth = _sectionSize.Width,
                DefaultRowHeight = _sectionSize.Height,
            };
            root.AddChild(_sectionsTable);
            _sectionsTable.Scroll += OnMapScroll;
        }

        #endregion

        #region ICatchAndFireScrollableMapComponent

        public float Progress { get; private set; }
        public float SectionPoints { get; private set; }
        public float MaxProgress { get; private set; }
        public event Action<float> ScrollEvent = _ => { };

        public void SetSectionFactory(Func<ICatchAndFireScrollableMapSectionView> factory, int sectionsInitialCapacity)
        {
            _sectionsTable.Binding = new TableNodeBindingBuilder()
                .Add<CatchAndFireScrollableMapSectionViewModel, CatchAndFireScrollableMapSectionView>(factory, sectionsInitialCapacity)
                .Build();
        }

        public void SetScrollBar(AbstractScrollBarNode scrollBar) => _scrollBarNode = scrollBar;

        public void SetupProgress(float value, float max, float perSectionPoints, bool isManualScrollEnabled = false)
        {
            SectionPoints = perSectionPoints;
            // For example, max 250 with 100 points per section gives Ceiling(2.5) + 1 = 4
            // sections, one more than the range needs.
            var sectionsNumber = (int)System.Math.Ceiling(max / SectionPoints) + 1;
            // An 800-wide section with 100 points per section makes one point 8 wide, so progress
            // 150 sits at offset 1200.
            _pointWidth = _sectionSize.Width / SectionPoints;

            _sectionsTable.DataModel = CreateMapTableModel(sectionsNumber);

            MaxProgress = max;
            // The starting offset is clamped to MaxProgress, but Progress is then set to the
            // unclamped value below.
            _sectionsTable.ContentOffset = new Vector2D(ConvertProgressToOffset(value >= MaxProgress ? MaxProgress : value), 0);

            // The scroll target starts at the maximum, and the manual behavior takes that offset
            // as its limit, so dragging stops at MaxProgress.
            _scrollProgress = MaxProgress;
            _scrollOffset = ConvertProgressToOffset(_scrollProgress);
            _isManualScrollEnabled = isManualScrollEnabled;
            _sectionsTable.ScrollBehaviour = _isManualScrollEnabled ? new CatchAndFireScrollableBehavior(_scrollOffset, _sectionsTable.FramePulse): null;

            SetProgress(value);
            AdjustScrollBarNode();
        }

        public async Task ScrollToProgressAsync(float progress, int scrollDurationMs, CancellationToken token)
        {
            // A target at or behind the current progress returns immediately, so the map scrolls
            // only forward.
            if (Progress >= progress)
            {
                return;
            }

            // Completes the previous scroll's task so that an earlier caller stops waiting before
            // the new target replaces it.
            _scrollTaskSource.TrySetResult(Unit.Nothing);

            _scrollTaskSource = new TaskCompletionSource<Unit>();

            _scrollProgress = progress;
            _scrollOffset = ConvertProgressToOffset(_scrollProgress);
            _scrollThreshold = _scrollOffset;

            ScrollMap(scrollDurationMs);

            // The task is completed by OnMapScroll when the table reaches the end point; the token
            // only cancels the wait.
            await _scrollTaskSource.Task.WithFastCancellationSafe(token);
        }

        public void AddChildToProgress(IContentView view, float position)
        {
            view.Content.TransformModel.PositionX = ConvertProgressToOffset(position);
            // Placed at the progress offset and drawn above every child already in the table.
            _sectionsTable.AddContentViewWithDrawOrder(view, _sectionsTable.GetMaxChildDrawOrder() + 1);
        }

        #endregion

        #region Private Interface

        private static TableModel<CatchAndFireScrollableMapSectionViewModel> CreateMapTableModel(int sectionsAmount)
        {
            var items = new CatchAndFireScrollableMapSectionViewModel[sectionsAmount];

            for (var i = 0; i < sectionsAmount; i ++)
            {
                // Only the first section is flagged as the start.
                items[i] = new CatchAndFireScrollableMapSectionViewModel(i == 0);
            }
            return new TableModel<CatchAndFireScrollableMapSectionViewModel>(ScrollRowsAmount, items.Length, items);
        }

        #endregion

        #region Private Event Handler

        /// <summary>
        /// Moves the map's content to the scroll target's offset over the given time; each step
        /// raises the table's Scroll event, which reports the progress.
        /// </summary>
        private void ScrollMap(int durationMs)
        {
            var scrollToBehavior = new InterpolateScrollToBehavior(_sectionsTable.FramePulse);
            scrollToBehavior.Action.DurationInMilliseconds = durationMs;
            _sectionsTable.ScrollToBehaviour = scrollToBehavior;
            _sectionsTable.ScrollTo(new Vector2D(_scrollOffset, 0));
        }

        private void OnMapScroll(Vector2D position)
        {
            // With manual scrolling, the end point is the maximum offset set in SetupProgress.
            // Otherwise it is the target of the latest ScrollToProgressAsync.
            double sizeOffset = _isManualScrollEnabled ? _scrollOffset : _scrollThreshold;

            if (position.X >= sizeOffset)
            {
                _scrollTaskSource.TrySetResult(Unit.Nothing);
                // Reaching the end point snaps Progress to the target instead of deriving it from
                // the position.
                SetProgress(_scrollProgress);
            }
            else
            {
                SetProgress(ConvertOffsetToProgress(position.X));
            }

            SetScrollBarNodeProgress(Progress);

            ScrollEvent.Invoke(Progress);
        }

        private void OnBarDragging(float position)
        {
            // Bar positions are clamped to the range from 0 to MaxProgress, and the content is
            // moved directly without an animation.
            float progress = MathHelper.Clamp(position, 0, MaxProgress);
            SetProgress(progress);

            _sectionsTable.ContentOffset = new Vector2D(ConvertProgressToOffset(progress), 0);
        }

        #endregion

        #region Private Interface

        private void SetScrollBarNodeProgress(float progress)
        {
            if (_scrollBarNode != null)
            {
                // The bar's range is MaxProgress plus one section, truncated to int. For example,
                // max 250 with 100 points per section gives 350.
                _scrollBarNode.NumericBar.SetContentParameters(progress, (int)SectionPoints, (int)(MaxProgress + SectionPoints));
            }
        }

        private void AdjustScrollBarNode()
        {
            if (_scrollBarNode != null)
            {
                _scrollBarNode.NumericBar.SetContentParameters(Progress, (int)SectionPoints, (int)(MaxProgress + SectionPoints));
                _scrollBarNode.Dragging += OnBarDragging;
            }
        }

        private void SetProgress(float value)
        {
            Progress = value;
        }

        private float ConvertOffsetToProgress(float offset)
        {
            return offset / _pointWidth;
        }

        private float ConvertProgressToOffset(float progress)
        {
            return progress * _pointWidth;
        }

        #endregion
    }
}
