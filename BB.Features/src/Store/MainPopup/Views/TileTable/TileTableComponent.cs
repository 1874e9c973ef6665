/*
 * Lays out a horizontally scrolling row of store tiles inside an existing scroll_content node,
 * with left and right arrow buttons and an optional sticky tile pinned before the row. The
 * constructor finds the arrow nodes and builds a TableNode bound to the TilesTableModel.
 * UpdateTableNodeSize then derives a scale and the usable width from the projection and screen
 * padding, and places the table, sticky tile, separator and arrows. Scroll targets come from
 * GetScrollDestination, which also records _currentIndex; the arrow buttons step from that index.
 * Drags snap to the left-most mostly visible column when they end. Hiding a tile collapses its
 * column, can recentre the row, and only then removes the column from the model.
 */
using BB.Assets;
using BB.Assets.Nodes;
using BB.Device;
using BB.Features.Infra;
using BB.Features.Store.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Platform;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.MainPopup.Views.TileTable
{
    // ReSharper disable once UnusedType.Global
    internal class TileTableComponent : ITileTableComponent, IDisposable
    {
        /// <summary>
        /// Full length of the initial appearance animation at TilesAmountBase columns or more.
        /// Fewer columns scale it down, and each of the two phases gets half, e.g. 3 columns give
        /// 3000 * 0.5 = 1500 ms, so 750 ms per phase.
        /// </summary>
        private const int AppearanceScrollDurationBaseMs = 3000;
        private const int TilesAmountBase = 6;

        // This smooths out scroll stops at the end of the content area
        private const float ScrollAccelEpsilon = 10f;
        private const float ScrollResistance = 100f;
        /// <summary>
        /// Tolerance added to the viewport width, so columns that overshoot the real viewport by up
        /// to this many units still count as fitting. The same value sets how many tiles
        /// GetMinTotalVisibleWidth sizes the scale for.
        /// </summary>
        private const int AccuracyCoef = 4;
        private const int MinTilesNumberVisibleOnScreen = AccuracyCoef;
        private const int ShiftTileDurationMs = 500;

        private readonly ControlNode _scrollContent;
        private readonly IScreenInfo _screenInfo;
        private readonly IStorePathResolver _storePathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ControlNode _leftArrow;
        private readonly AbstractButtonNode _leftArrowBtn;
        private readonly AbstractButtonNode _rightArrowBtn;
        private readonly ControlNode _rightArrow;
        private readonly Game _game;
        private readonly IContentViewWithOverriddenSize _stickyTileView;

        /// <summary>
        /// Passed pairwise with _ratios to the ScalableNode that wraps _scrollContent, so both
        /// arrays must keep the same length.
        /// </summary>
        private readonly float[] _antiScales = { 1.25f, 1f };
        private readonly float[] _ratios = { 4.0f / 3, 3.0f / 2 };

        /// <summary>
        /// Created in InitializeTableNode; its DataModel is the TilesTableModel that the TableModel
        /// property casts back.
        /// </summary>
        private TableNode _tableNode;
        /// <summary>
        /// Wraps _tableNode; its scissor rectangle is set to the table's rectangle in
        /// UpdateTableNodeSize.
        /// </summary>
        private RasterizerNode _scrollTilesClipNode;

        private ScalableNode _antiScaleNode;

        /// <summary>
        /// Column chosen by the last GetScrollDestination call; the arrow handlers scroll to one
        /// column either side of it.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Usable width in unscaled content units, set by UpdateTableNodeSize. It stays zero until
        /// then, so CanShowAllTiles is false before the first size update.
        /// </summary>
        private int _availableScreenWidth;
        /// <summary>
        /// Created only when a sticky tile view is supplied.
        /// </summary>
        private UiControl _separator;
        
        [UsedImplicitly]
        public TileTableComponent(ContainerNode rootNode, TilesTableModel tilesTableModel, IContentViewWithOverriddenSize stickyTileView, IScreenInfo screenInfo,
            IStorePathResolver storePathResolver, IUiFactory uiFactory)
        {
            _screenInfo = screenInfo;
            _storePathResolver = storePathResolver;
            _uiFactory = uiFactory;

            _scrollContent = rootNode.FindById<ControlNode>("scroll_content").VerifyElementNotNull("scroll_content");
            _leftArrow = _scrollContent.FindById<ControlNode>("arrow_left").VerifyElementNotNull("arrow_left");
            _leftArrowBtn = _leftArrow.FindById<AbstractButtonNode>("arrows_left_btn").VerifyElementNotNull("arrows_left_btn");
            _leftArrowBtn.Clicked += OnLeftArrowClicked;
            // Both arrows start disabled; UpdateArrows enables them once the content offset is
            // known.
            _leftArrowBtn.ToState("off");
            _rightArrow = _scrollContent.FindById<ControlNode>("arrow_right").VerifyElementNotNull("arrow_right");
            _rightArrowBtn = _rightArrow.FindById<AbstractButtonNode>("arrows_right_btn").VerifyElementNotNull("arrows_right_btn");
            _rightArrowBtn.Clicked += OnRightArrowClicked;
            _rightArrowBtn.ToState("off");
            _game = rootNode.Game;
            
            _stickyTileView = stickyTileView;

            // Runs last because it reads _game, _stickyTileView, _scrollContent and the factory
            // fields assigned above.
            InitializeTableNode(tilesTableModel);
        }
        
        private TilesTableModel TableModel => (TilesTableModel) _tableNode.DataModel;

        private int LeftPadding => _screenInfo.Padding.X;

        /// <summary>
        /// Sum of Padding.X and Padding.Width; it is taken off the projection width before scaling
        /// and off the scaled width afterwards.
        /// </summary>
        private int TotalHorizontalPadding => _screenInfo.Padding.X + _screenInfo.Padding.Width;

        /// <summary>
        /// The real viewport width plus AccuracyCoef; all fit and end checks compare against this
        /// widened value.
        /// </summary>
        private int ViewportWidth => _tableNode.ViewportSize.Width + AccuracyCoef;

        private int TileHeight => TableModel.RowHeight;

        /// <summary>
        /// Sets the offset directly with no animation, then calls the same handler the scroll-to
        /// behaviour uses when it finishes, so the arrows match the new offset.
        /// </summary>
        public void SetTo(int index)
        {
            InnerSetTo(index);
            OnScrollToBehaviourFinished();
        }

        /// <summary>
        /// Animated through the table's ScrollToBehaviour; the arrows update when its
        /// ScrollFinished fires.
        /// </summary>
        public void ScrollTo(int index)
        {
            InnerScrollTo(index);
        }

        /// <summary>
        /// Returns false for an id that is not in the model. Otherwise it compares the tile's
        /// column with the first of the table's visible indexes.
        /// </summary>
        public bool IsFirstVisibleTile(int tileId)
        {
            if (!TryGetTileIndex(tileId, out var tileIndex))
                return false;
            
            return _tableNode.VisibleIndexes().First().Index.Column == tileIndex;
        }

        /// <summary>
        /// Collapses the column while moving the content offset. If the remaining tiles fit, it
        /// slides the table and sticky tile to their centred positions, then removes the column,
        /// refreshes the arrows and invalidates the model. Table events stay blocked for the whole
        /// sequence, including an early return on cancellation. A cancelled call returns before
        /// RemoveColumn, so the model keeps the column.
        /// </summary>
        public async Task HideTileAsync(int tileId, CancellationToken token)
        {
            if (!TryGetTileIndex(tileId, out var tileIndexToHide))
                return;
            
            using (IgnoreTableEvents())
            {
                // Measured before HideColumnAsync shrinks the column to width 0.
                var widthAfterColumnHidden = GetTotalVisibleWidth() - _tableNode.ColumnWidth(tileIndexToHide);
                await HideColumnAsync(tileIndexToHide).WithFastCancellationSafe(token);
                
                if (token.IsCancellationRequested) return;
                
                if (CanShowAllTiles(widthAfterColumnHidden))
                {
                    await Task.WhenAll(ShiftAllToCenter()).WithFastCancellationSafe(token);
                
                    if (token.IsCancellationRequested) return;
                }
            
                // The column leaves the model only after the animations, so the column index used
                // during the animation keeps pointing at the same tile.
                TableModel.RemoveColumn(tileIndexToHide);
                UpdateArrows();
                TableModel.Invalidate();
            }
        }

        public async Task StartInitialAnimationAsync(int index, CancellationToken token)
        {
            // Computed once up front; this call also sets _currentIndex to the column actually
            // targeted.
            var destination = GetScrollDestination(index);
            using (IgnoreTableEvents())
            {
                // The enter animation ends half a column short of the destination, and the
                // comfort-zone animation starts from that same point and settles on it. Table
                // events are blocked while they run.
                await new Flow(token, nameof(TileTableComponent)+"Animation")
                    .WithTask(() => EnterAnimationAsync(destination, index))
                    .WithTask(() => ComfortZoneAnimationAsync(destination, index))
                    .Run().WithFastCancellationSafe(token);
            }

            if (token.IsCancellationRequested) return;

            OnScrollToBehaviourFinished();
        }

        private void OnRightArrowClicked()
        {
            // GetScrollDestination clamps an index past the last column, and it maps zero or
            // negative indexes to column 0.
            InnerScrollTo(_currentIndex + 1);
        }

        private void OnLeftArrowClicked()
        {
            InnerScrollTo(_currentIndex - 1);
        }

        /// <summary>
        /// After a display change, rescales and re-lays out, then snaps without animation to the
        /// left-most column that is more than half visible.
        /// </summary>
        private void OnDisplayModeChange(DisplayMode mode)
        {
            UpdateTableNodeSize();
            InvalidateTilePosition();
        }
        
        private void OnScrollToBehaviourFinished()
        {
            UpdateArrows();
        }

        /// <summary>
        /// After a drag or fling ends, scrolls with animation to the left-most column that is more
        /// than half visible. At the end of the content that index is ColumnsCount, which
        /// GetScrollDestination clamps and right-aligns.
        /// </summary>
        private void OnScrollBehaviourFinished()
        {
            var index = CalculateLeftFullVisibleTileIndex();
            InnerScrollTo(index);
        }
        
        /// <summary>
        /// Maps a tile id to its column; the row of the match is ignored and the out value is -1
        /// when there is no match.
        /// </summary>
        private bool TryGetTileIndex(int tileId, out int tileIndex)
        {
            tileIndex = -1;
            if (TableModel.TryFindIndex(vm => vm.Id == tileId, out var index))
            {
                tileIndex = index.Column;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Animates the column width from its current value to 0. The offset moves linearly with it
        /// from the current offset to contentFinalPosition. Example: width 200 and delta 100 give a
        /// coefficient of 0.5; at w = 200 the offset is final + 100 (the current offset), at w =
        /// 100 it is final + 50, and at w = 0 it is final.
        /// </summary>
        private Task HideColumnAsync(int column)
        {
            var width = _tableNode.ColumnWidth(column);
            var contentShiftDelta = GetContentShiftDelta(column);
            var contentFinalPosition = _tableNode.ContentOffset.X - contentShiftDelta;
            var contentShiftCoefficient = contentShiftDelta * 1f / width;

            return StartShiftAnimationAsync(width, 0, w =>
            {
                _tableNode.ContentOffset = new Vector2D(contentFinalPosition + w * contentShiftCoefficient, 0);
                _tableNode.SetColumnWidth(column, w);
            });
        }

        /// <summary>
        /// Returns the tasks unawaited so the caller can await the table move and the sticky tile
        /// move together.
        /// </summary>
        private List<Task> ShiftAllToCenter()
        {
            var list = new List<Task>();

            list.Add(StartShiftAnimationAsync((int) _tableNode.TransformModel.PositionX, GetTableNodePositionX(),
                x => { _tableNode.TransformModel.PositionX = x; }));

            if (_stickyTileView != null)
            {
                list.Add(StartShiftAnimationAsync((int) _stickyTileView.Content.TransformModel.PositionX, GetFirstObjectPositionX(),
                    x => { _stickyTileView.Content.TransformModel.PositionX = x; }));
            }

            return list;
        }

        /// <summary>
        /// Steps integer positions linearly over ShiftTileDurationMs and disposes the animator
        /// after it completes.
        /// </summary>
        private async Task StartShiftAnimationAsync(int oldPosition, int newPosition, Action<int> updateAction)
        {
            var animator = new Animator(_game.FramePulse);
            animator.LinearDiscreteInterpolation(ShiftTileDurationMs, oldPosition, newPosition, updateAction);
            using (animator)
            {
                await animator.AnimateAsync();
            }
        }

        /// <summary>
        /// Decides how far to pull the content offset left while the column collapses. If the
        /// remaining tiles fit, it removes the part of the left-most visible tile hidden past the
        /// left edge. If the hidden tile is the right-most visible one, or the view already reaches
        /// the last column, it shifts by the whole tile width when a column lies left of the view,
        /// or else by the hidden part. In every other case the offset stays put and the tiles to
        /// the right slide in.
        /// </summary>
        private int GetContentShiftDelta(int tileIndexToHide)
        {
            var visibleIndexes = _tableNode.VisibleIndexes();
            var leftIndex = visibleIndexes.First().Index.Column;
            var rightIndex = visibleIndexes.Last().Index.Column;
            var hideTileWidth = _tableNode.ColumnWidth(tileIndexToHide);
            var totalWidthAfterHide = GetTotalVisibleWidth() - hideTileWidth;
            var canShowAllTiles = CanShowAllTiles(totalWidthAfterHide);

            if (canShowAllTiles)
            {
                return GetTileLeftHiddenPartWidth(leftIndex);
            }

            if (tileIndexToHide == rightIndex || rightIndex == TableModel.ColumnsCount - 1)
            {
                if (leftIndex > 0)
                {
                    return hideTileWidth;
                }

                return GetTileLeftHiddenPartWidth(leftIndex);
            }

            return 0;
        }

        /// <summary>
        /// Content offset minus the tile's x, floored at 0. Example: offset 650 and tile x 600 give
        /// 50.
        /// </summary>
        private int GetTileLeftHiddenPartWidth(int tileIndex)
        {
            return (int) Math.Max(_tableNode.ContentOffset.X - GetTilePosition(tileIndex), 0);
        }

        /// <summary>
        /// Looks up the realised view in row 0; returns 0 when that column has no view, which makes
        /// GetTileLeftHiddenPartWidth return the whole offset.
        /// </summary>
        private float GetTilePosition(int index)
        {
            if (!_tableNode.TryFindView(new Index(0, index), out TileTemplateView view))
            {
                return 0;
            }

            return view.Content.TransformModel.PositionX;
        }

        private void InitializeTableNode(TilesTableModel tilesTableModel)
        {
            // Fixed size mode; UpdateTableNodeSize later sets its position, viewport and touch
            // area explicitly.
            _tableNode = new TableNode(_game) {SizeMode = SizeMode.Fixed};
            _tableNode.DefaultColumnResizeMode = ResizeMode.Fit;
            _tableNode.DefaultRowResizeMode = ResizeMode.Fit;
            _tableNode.ContentOffset = Vector2D.Zero;
            _tableNode.DataModel = tilesTableModel;

            // Programmatic scrolls use a linear time function, and their completion only refreshes
            // the arrows.
            var scrollToBehaviour = new InterpolateScrollToBehavior(_game.FramePulse);
            scrollToBehaviour.Action.TimeFunction = Linear.LinearOnUnitIntervalDelegate;
            _tableNode.ScrollToBehaviour = scrollToBehaviour;
            _tableNode.ScrollToBehaviour.ScrollFinished += OnScrollToBehaviourFinished;

            // Drag scrolling bounces at the edges, and its completion triggers the snap in
            // OnScrollBehaviourFinished.
            var bounceableScrollBehavior = new BounceableScrollBehavior(_game.FramePulse);
            bounceableScrollBehavior.AccelEpsilon = ScrollAccelEpsilon;
            bounceableScrollBehavior.Resistance = ScrollResistance;
            _tableNode.ScrollBehaviour = bounceableScrollBehavior;
            _tableNode.ScrollBehaviour.ScrollFinished += OnScrollBehaviourFinished;

            var pooledCache = new PooledScrollItemCache();
            // One pooled TileTemplateView per column of the initial model.
            pooledCache.RegisterPool<TileTemplateView>(new ObjectPool<IScrollItem>(() => new TileTemplateView(_game), tilesTableModel.ColumnsCount));

            _tableNode.Binding = new TileBinding(pooledCache);
            
            _tableNode.BoundingRect = _scrollContent.BoundingRect;
            _scrollContent.AddChild(_tableNode);

            if (_stickyTileView != null)
            {
                // The sticky tile becomes the last child of scroll_content, and the separator is
                // inserted first inside the sticky tile's content.
                _scrollContent.AddChildAsLast(_stickyTileView);
                
                var separatorPath = _storePathResolver.GetStickyTileSeparatorPath();
                _separator = _uiFactory.Create<UiControl>(separatorPath);
                
                _stickyTileView.Content.AddChildAsFirst(_separator);
            }

            _scrollTilesClipNode = new RasterizerNode(_game);
            // The table is wrapped by the clipping node, and scroll_content by the anti-scale
            // node; Dispose undoes only the second wrap.
            _tableNode.WrapWithNode(() => _scrollTilesClipNode);

            _antiScaleNode = new ScalableNode(_game, _antiScales, _ratios);
            _scrollContent.WrapWithNode(() => _antiScaleNode);

            _game.GameView.DisplayModeChange += OnDisplayModeChange;

            UpdateTableNodeSize();
        }

        /// <summary>
        /// Does nothing until the table has visible items, because the scale and widths are
        /// averaged from them.
        /// </summary>
        private void UpdateTableNodeSize()
        {
            if (_tableNode.CurrentVisibleItems.Any())
            {
                var projection = _game.GetCurrentProjection();
                // Example: projection width 1000, padding 40, and a minimum tile width of 1200
                // give scale 960 / 1200 = 0.8; _availableScreenWidth is then 1000 / 0.8 - 40 =
                // 1210.
                var scale = CalculateScale(projection.Width - TotalHorizontalPadding);
                _scrollContent.TransformModel.Scale = new Vector2D(scale, scale);
                
                var scaledTileHeight = TileHeight * scale;
                var positionY = (_scrollContent.BoundingRect.Height - scaledTileHeight) / 2f;

                _availableScreenWidth = (int) (projection.Width / scale) - TotalHorizontalPadding;

                if (CanShowAllTiles())
                {
                    // When every tile fits, clipping is needed only if a sticky tile is present;
                    // otherwise non-zero left padding also turns it on.
                    _scrollTilesClipNode.RasterizerModel.ScissorEnable = _stickyTileView != null;
                }
                else
                {
                    _scrollTilesClipNode.RasterizerModel.ScissorEnable = LeftPadding != 0 || _stickyTileView != null;
                }
                
                if (_stickyTileView != null)
                {
                    // The separator sits at the sticky tile's right edge and is centred on the
                    // scaled tile height.
                    _stickyTileView.Content.TransformModel.Position = new Vector2D(GetFirstObjectPositionX(), positionY);

                    var separatorHeight = _separator.Content.BoundingRect.Height;
                    _separator.Content.TransformModel.Position =
                        new Vector2D(_stickyTileView.Size.Width, positionY + (scaledTileHeight - separatorHeight) / 2f);
                }

                // One rectangle drives the scissor, table position, viewport and touch area. The
                // touch area is the same size in the table's local coordinates.
                var tableRect = new Rectangle(GetTableNodePositionX(), (int) positionY, GetTableNodeWidth(), _scrollContent.BoundingRect.Height);
                _scrollTilesClipNode.RasterizerModel.Scissor = tableRect;
                _tableNode.TransformModel.Position = new Vector2D(tableRect.X, tableRect.Y);
                _tableNode.ViewportSize = tableRect.Size();
                _tableNode.TouchableArea = new Rectangle(0, 0, tableRect.Width, tableRect.Height);

                // Arrows are anchored at the table rectangle's left and right edges, at half its
                // height.
                _rightArrow.TransformModel.Position = new Vector2D(tableRect.X + tableRect.Width, tableRect.Y + tableRect.Height / 2);
                _leftArrow.TransformModel.Position = new Vector2D(tableRect.X, tableRect.Y + tableRect.Height / 2);

                TableModel?.Invalidate();
            }
        }

        /// <summary>
        /// Left edge of the first element, which is the sticky tile if present, otherwise the
        /// table. It is the projection x divided by the scale plus the left padding. When all tiles
        /// fit, half the spare width is added to centre them, e.g. (1210 - 900) / 2 = 155.
        /// </summary>
        private int GetFirstObjectPositionX()
        {
            var projection = _game.GetCurrentProjection();
            var scale = CalculateScale(projection.Width - TotalHorizontalPadding);
            var firstObjectPositionX = projection.X / scale + LeftPadding;
            
            if (CanShowAllTiles())
            {
                var totalWidth = GetTotalVisibleWidth();
                firstObjectPositionX += (_availableScreenWidth - totalWidth) * 1f / 2;
            }

            return (int) firstObjectPositionX;
        }

        private int GetTableNodePositionX()
        {
            var tableNodePositionX = GetFirstObjectPositionX();
            if (_stickyTileView != null)
            {
                // The table starts right after the sticky tile.
                tableNodePositionX += _stickyTileView.Size.Width;
            }

            return tableNodePositionX;
        }

        private int GetTableNodeWidth()
        {
            // The sticky tile's width is taken from the usable width, so the table and sticky tile
            // together span _availableScreenWidth.
            var tableNodeWidth = _availableScreenWidth;
            if (_stickyTileView != null)
            {
                var stickyTileWidth = _stickyTileView.Size.Width;
                tableNodeWidth -= stickyTileWidth;
            }

            return tableNodeWidth;
        }

        private void UpdateArrows()
        {
            // The left arrow turns on for any positive offset. The right arrow turns on only when
            // content extends past offset + ViewportWidth, so a remainder of up to AccuracyCoef
            // units counts as the end.
            _leftArrowBtn.ToState(_tableNode.ContentOffset.X > 0 ? "up" : "off");
            _rightArrowBtn.ToState(_tableNode.ContentSize.Width - _tableNode.ContentOffset.X - ViewportWidth > 0 ? "up" : "off");
        }

        private bool CanShowAllTiles() => CanShowAllTiles(GetTotalVisibleWidth());

        /// <summary>
        /// A zero total width counts as not fitting, and so does a width equal to the available
        /// width.
        /// </summary>
        private bool CanShowAllTiles(int totalWidth) => FloatComparer.Default.Compare(totalWidth, 0) != 0 && totalWidth < _availableScreenWidth;

        /// <summary>
        /// Keeps the current scale when nothing is visible; the result never exceeds 1, so content
        /// is only shrunk.
        /// </summary>
        private float CalculateScale(float projectionWidth)
        {
            if (_tableNode.CurrentVisibleItems.Count == 0)
            {
                return _scrollContent.TransformModel.Scale.X;
            }

            var averageWidth = GetMinTotalVisibleWidth();
            return Math.Min(projectionWidth / averageWidth, 1);
        }

        // should return minimal amount of tiles we want the user to see, so we can make a decision about scale
        private float GetMinTotalVisibleWidth()
        {
            var averageTileWidth = GetAverageTileWidth();
            float width;
            if (TableModel.ColumnsCount <= MinTilesNumberVisibleOnScreen)
            {
                width = averageTileWidth * TableModel.ColumnsCount;
            }
            else
            {
                width = averageTileWidth * (MinTilesNumberVisibleOnScreen + 0.5f);
            }

            if (_stickyTileView != null && TableModel.ColumnsCount < MinTilesNumberVisibleOnScreen)
            {
                var stickyTileWidth = _stickyTileView.Size.Width;
                width += stickyTileWidth;
            }

            return width;
        }

        // should return amount of tiles that we can potentially show
        private int GetTotalVisibleWidth()
        {
            var averageTileWidth = GetAverageTileWidth();
            var width = averageTileWidth * TableModel.ColumnsCount;

            if (_stickyTileView != null)
            {
                var stickyTileWidth = _stickyTileView.Size.Width;
                width += stickyTileWidth;
            }

            return (int) width;
        }

        /// <summary>
        /// Enumerable.Average throws on an empty sequence, so this needs at least one visible item.
        /// </summary>
        private float GetAverageTileWidth()
        {
            return (float) _tableNode.CurrentVisibleItems.Average(x => _tableNode.ColumnWidth(x.Index.Column));
        }

        /// <summary>
        /// Snaps without animation, then refreshes the arrows directly since no scroll behaviour
        /// runs.
        /// </summary>
        private void InvalidateTilePosition()
        {
            var index = CalculateLeftFullVisibleTileIndex();
            var position = GetScrollDestination(index);

            _tableNode.ContentOffset = new Vector2D(position, 0);
            UpdateArrows();
        }

        private void InnerScrollTo(int index)
        {
            var position = GetScrollDestination(index);
            _tableNode.ScrollTo(new Vector2D(position, 0));
        }

        private void InnerSetTo(int index)
        {
            var position = GetScrollDestination(index);
            _tableNode.ContentOffset = new Vector2D(position, 0);
        }

        /// <summary>
        /// Returns a content offset for the column and records the column used in _currentIndex.
        /// Index 0, negative indexes, or content narrower than the viewport go to column 0's
        /// offset. Otherwise it adds widths rightwards from the index. The first column that
        /// overflows centres the run that fits, e.g. with 300-wide columns, ViewportWidth 1004 and
        /// index 2 of 10, the run is 900 wide, giving 600 - 52 = 548. If the end is reached, it
        /// right-aligns a single too-wide column. Otherwise it grows the run leftwards until the
        /// next column overflows, right-aligning the tail.
        /// </summary>
        private float GetScrollDestination(int index)
        {
            if (index >= TableModel.ColumnsCount)
            {
                index = TableModel.ColumnsCount - 1;
            }

            if (index <= 0 || _tableNode.ContentSize.Width < ViewportWidth)
            {
                _currentIndex = 0;
                return _tableNode.GetColumnOffset(0);
            }

            var position = _tableNode.GetColumnOffset(index);
            var width = _tableNode.ColumnWidth(index);
            for (var i = index + 1; i < TableModel.ColumnsCount; i++)
            {
                var curWidth = _tableNode.ColumnWidth(i);
                if (width + curWidth > ViewportWidth)
                {
                    _currentIndex = index;
                    return position - (ViewportWidth - width) / 2;
                }

                width += curWidth;
            }

            if (width > ViewportWidth)
            {
                _currentIndex = index;
                return position - (ViewportWidth - width);
            }

            // Example: 5 columns of 300 and index 3 give run 600; adding column 2 makes 900,
            // column 1 would make 1200 > 1004, so _currentIndex is 2 and the offset is 600 - 104 =
            // 496, the largest offset for 1500 of content.
            for (var i = index - 1; i >= 0; i--)
            {
                var curWidth = _tableNode.ColumnWidth(i);
                if (width + curWidth > ViewportWidth)
                {
                    _currentIndex = i + 1;
                    position = _tableNode.GetColumnOffset(_currentIndex);
                    return position - (ViewportWidth - width);
                }

                width += curWidth;
            }

            _currentIndex = 0;
            return _tableNode.GetColumnOffset(0);
        }

        /// <summary>
        /// Picks the first visible column whose right edge is more than half its width past the
        /// offset. Example: a column at 600 with width 300 and offset 700 leaves 200 &gt; 150, so
        /// it is chosen; at offset 800 only 100 remains and the next column is tested.
        /// </summary>
        private int CalculateLeftFullVisibleTileIndex()
        {
            if (_tableNode.ContentOffset.X <= 0)
                return 0;

            //Find a column to the position of which we are going to scroll content
            var index = 0;
            foreach (var visibleIndex in _tableNode.VisibleIndexes())
            {
                var column = visibleIndex.Index.Column;
                var columnOffset = _tableNode.GetColumnOffset(column);
                var columnWidth = _tableNode.ColumnWidth(column);

                if (columnOffset + columnWidth - _tableNode.ContentOffset.X > columnWidth / 2)
                {
                    index = Math.Max(0, visibleIndex.Index.Column);
                    break;
                }
            }

            // if we reached the end, we are returning column count to scroll next time to the end
            if (_tableNode.ContentSize.Width - _tableNode.ContentOffset.X - ViewportWidth <= 0)
            {
                index = TableModel.ColumnsCount;
            }

            return index;
        }

        private Task EnterAnimationAsync(float destination, int index)
        {
            // Starts one content width plus one viewport to the right, and eases out to half a
            // column before the destination.
            var rightOverlap = _tableNode.ContentSize.Width + ViewportWidth;
            var initialScrollPosition = destination - _tableNode.ColumnWidth(index) / 2f;
            return RunInitialAnimAsync(rightOverlap, initialScrollPosition, Quad.EaseOutOnUnitIntervalDelegate);
        }

        private Task ComfortZoneAnimationAsync(float destination, int index)
        {
            var initialScrollPosition = destination - _tableNode.ColumnWidth(index) / 2f;
            var finalScrollPosition = destination;
            // Eases from that point onto the destination with a Back ease-out curve.
            return RunInitialAnimAsync(initialScrollPosition, finalScrollPosition, r => Back.EaseOut(r, 0, 1));
        }

        private Task RunInitialAnimAsync(float from, float to, Func<float, float> func)
        {
            var animator = new Animator(_tableNode.FramePulse);
            // The duration is the scaled base, and each phase gets half of it as computed below.
            var animationDurationMs = AppearanceScrollDurationBaseMs * Math.Min(TableModel.ColumnsCount / (float) TilesAmountBase, 1);
            animator.LinearInterpolation(animationDurationMs / 2, from, to, t => { _tableNode.ContentOffset = new Vector2D(t, 0); }, func);
            return animator.AnimateAsync();
        }

        /// <summary>
        /// Blocks table events until the returned object is disposed; callers wrap it in using so
        /// the flag is cleared on every exit path.
        /// </summary>
        private IDisposable IgnoreTableEvents()
        {
            _tableNode.BlockEvents = true;
            return new DisposableSource(() => _tableNode.BlockEvents = false);
        }

        /// <summary>
        /// Unsubscribes the handlers, turns the arrows off, disposes the table and its model, and
        /// removes the sticky tile.
        /// </summary>
        public void Dispose()
        {
            _game.GameView.DisplayModeChange -= OnDisplayModeChange;

            _leftArrowBtn.ToState("off");
            _rightArrowBtn.ToState("off");
            
            _leftArrowBtn.Clicked -= OnLeftArrowClicked;
            _rightArrowBtn.Clicked -= OnRightArrowClicked;

            if (_tableNode != null)
            {
                _tableNode.RemoveFromParent(ComponentRemoveMode.Dispose);
                TableModel.Dispose();
                _tableNode.Dispose();
            }

            if (_stickyTileView != null)
            {
                _stickyTileView.RemoveFromParent(ComponentRemoveMode.DisposeNoNotify);
            }

            // The parent is read before anything is detached. scroll_content is kept alive while
            // the anti-scale wrapper is removed and disposed, then it is reattached to that
            // parent.
            var parent = (ContainerNode) _antiScaleNode.Parent;
            _scrollContent.RemoveFromParent(ComponentRemoveMode.KeepAlive);
            parent.RemoveChild(_antiScaleNode, ComponentRemoveMode.DisposeNoNotify);
            parent.AddChild(_scrollContent);
        }
    }
}
