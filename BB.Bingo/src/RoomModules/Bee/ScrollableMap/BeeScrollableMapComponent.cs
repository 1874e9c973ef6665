/*
 * Vertical scrollable map made of stacked, equally sized sections held in a single-column
 * TableNode, with progress measured in points that map linearly to the table's vertical content
 * offset. SetupProgress sizes the map from the maximum progress and the points per section,
 * converts the pixel offsets to points, and places the content at the current progress. Whenever
 * the table scrolls, progress is recomputed from the offset and each change is pushed to the
 * scroll bar and ScrollEvent. A scroll comes from ScrollToProgressAsync, manual scrolling or
 * dragging the bar. The scroll bar and background progress bar are configured inside
 * SetupProgress, so they must be set before it is called.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Models;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Views;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Bee.ScrollableMap
{
    internal partial class BeeScrollableMapComponent : IBeeScrollableMapComponent
    {
        /// <summary>
        /// Starts with an empty handler so Invoke needs no null check.
        /// </summary>
        public event Action<BeeScrollableMapProgressModel> ScrollEvent = _ => { };

        /// <summary>
        /// The map is one column wide, so each row is one section.
        /// </summary>
        private const int ScrollColumnsAmount = 1;

        private readonly float _topProgressOffset;
        private readonly float _bottomProgressOffset;
        private readonly float _finalProgressOffset;

        private readonly TableNode _sectionsTable;

        private float _pointHeight;
        /// <summary>
        /// Content offset at which progress is zero; higher progress gives a smaller offset, so
        /// progress advances from the bottom of the content toward the top.
        /// </summary>
        private float _zeroProgressOffset;
        /// <summary>
        /// Maximum progress in points including the final offset; set only in SetupProgress.
        /// </summary>
        private float _maxProgress;

        /// <summary>
        /// Target offset and progress of the current scroll; after SetupProgress they point at
        /// _maxProgress.
        /// </summary>
        private float _scrollOffset;
        private float _scrollProgress;
        private BeeScrollableMapScrollDirection _scrollDirection;

        private ProgressBarNode? _backgroundProgressNode;
        private AbstractScrollBarNode? _scrollBarNode;

        /// <summary>
        /// Completed when a scroll reaches its target; ScrollToProgressAsync replaces it for each
        /// new scroll.
        /// </summary>
        private TaskCompletionSource<Unit> _scrollTaskSource = new TaskCompletionSource<Unit>();

        public float FinalProgressOffsetPoints { get; private set; }

        public Size SectionSize { get; }

        public float SectionPoints { get; private set; }

        public float TopProgressOffsetPoints { get; private set; }

        public float BottomProgressOffsetPoints { get; private set; }

        public BeeScrollableMapProgressModel Progress { get; } = new BeeScrollableMapProgressModel();

        public BeeScrollableMapComponent(ContainerNode root, float topProgressOffset, float bottomProgressOffset,
            float finalProgressOffset)
        {
            _topProgressOffset = topProgressOffset;
            _bottomProgressOffset = bottomProgressOffset;
            _finalProgressOffset = finalProgressOffset;

            SectionSize = root.BoundingRect.Size();

            _sectionsTable = new TableNode(root.Game, (IDataViewBinding) null, 0)
            {
                BoundingRect = new Rectangle(SectionSize),
                DefaultColumnWidth = SectionSize.Width,
                DefaultRowHeight = SectionSize.Height
            };
            root.AddChild(_sectionsTable);

            _sectionsTable.Scroll += OnMapScroll;
        }

        public void SetupProgress(float value, float max, float perSectionPoints, bool isManualScrollEnabled = false)
        {
            SectionPoints = perSectionPoints;
            // One extra section beyond those needed to cover max. Example: max 25 and 10 points
            // per section give Ceiling(2.5) + 1 = 4 sections.
            var sectionsAmount = (int) Math.Ceiling(max / SectionPoints) + 1;

            // Pixel height of one point; e.g. a 400-pixel section with 10 points gives 40, so a
            // top offset of 80 pixels is 2 points.
            _pointHeight = SectionSize.Height / SectionPoints;
            TopProgressOffsetPoints = _topProgressOffset / _pointHeight;
            BottomProgressOffsetPoints = _bottomProgressOffset / _pointHeight;
            FinalProgressOffsetPoints = _finalProgressOffset / _pointHeight;

            // Direct is stored shifted by the top offset, so Progress.Top equals the value passed
            // in.
            SetProgress(value + TopProgressOffsetPoints);

            _sectionsTable.DataModel = CreateMapTableModel(sectionsAmount);

            // Comes after DataModel is set because it reads ContentSize. With 4 rows of 400 and a
            // top offset of 80, zero progress sits at 1600 - 400 + 80 = 1280, and progress 10 at
            // 1280 - 400 = 880.
            _zeroProgressOffset = _sectionsTable.ContentSize.Height - SectionSize.Height + _topProgressOffset;

            _maxProgress = max + FinalProgressOffsetPoints;
            // The initial offset is capped at _maxProgress so a value past the end does not place
            // the content beyond the last point.
            _sectionsTable.ContentOffset = new Vector2D(0, ConvertProgressToOffset
                (Progress.Direct >= _maxProgress ? _maxProgress : Progress.Direct));

            // The scroll target starts at the end; its offset is also the limit given to the
            // manual scroll behaviour, and without manual scrolling the table gets no behaviour.
            _scrollProgress = _maxProgress;
            _scrollOffset = ConvertProgressToOffset(_scrollProgress);

            _backgroundProgressNode?.Numeric.SetValues(0, value, _maxProgress);
            _sectionsTable.ScrollBehaviour = isManualScrollEnabled
                ? new BeeScrollableMapScrollBehavior(_scrollOffset, _sectionsTable.FramePulse)
                : null;

            AdjustScrollBarNode();
        }

        public void SetSectionFactory(Func<IBeeScrollableMapSectionView> factory, int sectionsInitialCapacity)
        {
            _sectionsTable.Binding = new TableNodeBindingBuilder()
                .Add<BeeScrollableMapSectionViewModel, BeeScrollableMapSectionView>(factory, sectionsInitialCapacity)
                .Build();
        }

        public async Task ScrollToProgressAsync(float progress,
            BeeScrollableMapScrollDirection scrollDirection,
            int speedPerPointMs,
            System.Threading.CancellationToken token)
        {
            _scrollDirection = scrollDirection;
            // Returns at once when the current progress already reaches the target in the chosen
            // direction, e.g. a forward scroll to 20 from 22; the stored direction is still
            // overwritten.
            if (_scrollDirection == BeeScrollableMapScrollDirection.Forward && Progress.Direct >= progress ||
                _scrollDirection == BeeScrollableMapScrollDirection.Backward && Progress.Direct <= progress)
            {
                return;
            }

            // Completes any earlier pending scroll task so its awaiter resumes before a new one
            // replaces it.
            _scrollTaskSource.TrySetResult(Unit.Nothing);
            _sectionsTable.Scroll += OnMapScroll;

            _scrollTaskSource = new TaskCompletionSource<Unit>();

            _scrollProgress = progress;
            _scrollOffset = ConvertProgressToOffset(_scrollProgress);
            // Duration is proportional to the distance: from 12 to 20 points at 50 ms per point
            // the scroll takes 400 ms.
            ScrollMap(_scrollOffset, CalculateScrollDurationMs(_scrollProgress, speedPerPointMs));

            await _scrollTaskSource.Task.WithFastCancellationSafe(token);

            _sectionsTable.Scroll -= OnMapScroll;
        }

        public void SetScrollBar(AbstractScrollBarNode scrollBar)
        {
            _scrollBarNode = scrollBar;
        }

        public void SetBackgroundProgressBar(ProgressBarNode progressBar)
        {
            _backgroundProgressNode = progressBar;
        }

        public void AddChildToProgress(Assets.IContentView view, float progress)
        {
            // Positions the view at the offset for the given progress, using the same conversion
            // as scrolling, and draws it above every existing child.
            view.Content.TransformModel.PositionY = ConvertProgressToOffset(progress);
            _sectionsTable.AddContentViewWithDrawOrder(view, _sectionsTable.GetMaxChildDrawOrder() + 1);
        }

        private void OnMapScroll(Vector2D position)
        {
            // Once the offset reaches or passes the target in the scroll's direction, progress
            // snaps to the exact target so overshoot is not reported; otherwise it is derived from
            // the offset.
            if (IsScrollFinished(position.Y))
            {
                _scrollTaskSource.TrySetResult(Unit.Nothing);
                SetProgress(_scrollProgress);
            }
            else
            {
                SetProgress(ConvertOffsetToProgress(position.Y));
            }

            // The scroll bar receives progress inverted against _maxProgress.
            SetScrollBarNodeProgress(_maxProgress - Progress.Direct);
            ScrollEvent.Invoke(Progress);
        }

        private void OnBarDragging(float position)
        {
            // Inverts the bar position back into progress and clamps it so Top is never below zero
            // and Direct never exceeds _maxProgress; e.g. with _maxProgress 27, position 5 gives
            // 22.
            var clampedValue = MathHelper.Clamp(_maxProgress - position, TopProgressOffsetPoints, _maxProgress);
            SetProgress(clampedValue);
            // The content is moved directly, without an animated scroll.
            _sectionsTable.ContentOffset = new Vector2D(0, ConvertProgressToOffset(Progress.Direct));
        }

        /// <summary>
        /// Moves the map's content to the offset over the given time; each step raises the
        /// table's Scroll event, which reports the progress.
        /// </summary>
        private void ScrollMap(float offset, int durationMs)
        {
            var scrollToBehavior = new InterpolateScrollToBehavior(_sectionsTable.FramePulse);
            scrollToBehavior.Action.DurationInMilliseconds = durationMs;
            _sectionsTable.ScrollToBehaviour = scrollToBehavior;
            _sectionsTable.ScrollTo(new Vector2D(0, offset));
        }

        private static TableModel<BeeScrollableMapSectionViewModel> CreateMapTableModel(int sectionsAmount)
        {
            var sectionModels = new BeeScrollableMapSectionViewModel[sectionsAmount];
            for (var i = 0; i < sectionsAmount; i++)
            {
                // Only the last row is marked as the start, since zero progress lies at the bottom
                // of the content.
                sectionModels[i] = new BeeScrollableMapSectionViewModel(i == sectionsAmount - 1);
            }

            return new TableModel<BeeScrollableMapSectionViewModel>(sectionModels.Length, ScrollColumnsAmount,
                sectionModels);
        }

        private bool IsScrollFinished(float position)
        {
            // Forward scrolls decrease the offset, so they finish once the position is at or below
            // the target; backward scrolls are the reverse.
            return _scrollDirection == BeeScrollableMapScrollDirection.Forward
                ? _scrollOffset >= position
                : _scrollOffset <= position;
        }

        private float ConvertOffsetToProgress(float offset)
        {
            return (_zeroProgressOffset - offset) / _pointHeight;
        }

        private float ConvertProgressToOffset(float progress)
        {
            var offset = progress * _pointHeight;
            return _zeroProgressOffset - offset;
        }

        private int CalculateScrollDurationMs(float progress, int speedPerPointMs)
        {
            return (int) (Math.Abs(progress - Progress.Direct) * speedPerPointMs);
        }

        private void SetProgress(float value)
        {
            Progress.Direct = value;
            // Top and Bottom are Direct minus the top and bottom offsets in points.
            Progress.Top = value - TopProgressOffsetPoints;
            Progress.Bottom = value - BottomProgressOffsetPoints;
        }

        private void AdjustScrollBarNode()
        {
            if (_scrollBarNode != null)
            {
                // The bar gets the inverted Top progress, one section's points and the maximum,
                // both truncated to int, and its dragging is routed to OnBarDragging.
                _scrollBarNode.NumericBar.SetContentParameters(_maxProgress - Progress.Top, (int) SectionPoints,
                    (int) _maxProgress);
                _scrollBarNode.Dragging += OnBarDragging;
            }
        }

        private void SetScrollBarNodeProgress(float progress)
        {
            if (_scrollBarNode != null)
            {
                _scrollBarNode.NumericBar.SetContentParameters(progress, (int) SectionPoints, (int) _maxProgress);
            }
        }
    }
}
