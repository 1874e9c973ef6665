/*
 * Drives the scrolling sticker album. A table node shows one row per stage view model, and two
 * progress-bar nodes follow the table's vertical scroll offset. InitializeComponent must run
 * before anything else. It sets the scaling config and scaler that OnDisplayModeChanged reads,
 * binds the table, and caches the row view models that UpdateData and the completion animation
 * then change in place. Display-mode changes resize and re-center the album container. The open
 * and close transitions, and showing or hiding content, only reach the stage views the table
 * currently has visible. Dispose removes both event handlers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets.Nodes;
using BB.Features.Infra;
using BB.Features.PickPack.Album.ViewModels;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.MVC;
using Monosyne.Platform;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
// ReSharper disable SuspiciousTypeConversion.Global

namespace BB.Features.PickPack.Album
{
    internal class AlbumComponent : IAlbumComponent
    {
        /// <summary>
        /// Its value range is set to 0..maxScroll, so OnScroll can drive it directly with the
        /// table's Y offset.
        /// </summary>
        private readonly ProgressBarNode         _backgroundProgressNode;
        private readonly ProgressBarNode         _bushesProgressNode;
        private          StageViewModelBase[]    _stageViewModels;
        private          float                   _stageHeight;
        /// <summary>
        /// The container's starting position, used as the fixed anchor that each display-mode
        /// change offsets from, so the shifts do not add up.
        /// </summary>
        private readonly Vector2D                _albumContainerOffset;
        private readonly ContainerNode           _minigameNode;
        private readonly ContainerNode           _albumContainer;
        private readonly TableNode               _table;
        private          Scaler                  _scaler;
        private          AlbumScalingConfig      _scalingConfig;

        public AlbumComponent(ContainerNode minigameNode, ContainerNode rootNode, ProgressBarNode backgroundProgressNode
                            , ProgressBarNode bushesProgressNode)
        {
            _minigameNode           = minigameNode;
            _albumContainer         = rootNode;
            // This is read once, before any display-mode handling moves the container.
            _albumContainerOffset   = rootNode.TransformModel.Position;
            _backgroundProgressNode = backgroundProgressNode;
            _bushesProgressNode     = bushesProgressNode;
            _table                  = CreateTableNode(rootNode);
            rootNode.AddChild(_table);
        }

        public bool IsOpened { get; private set; }

        /// <summary>
        /// The order of steps matters. OnDisplayModeChanged runs first and needs _scaler and
        /// _scalingConfig, which are set just above it. The view-model snapshot is taken from the
        /// row count of the table model, so rows added to the model later are not picked up by
        /// UpdateData.
        /// </summary>
        public void InitializeComponent(AlbumScalingConfig scalingConfig, IDataViewBinding binding
                                      , TableModel<StageViewModelBase> tableModel, float stageHeight)
        {
            _scalingConfig = scalingConfig;
            _scaler        = new Scaler(scalingConfig.ScaleCoeffs, new[] { 1.3333334f, 1.5f, 1.6666666f, 1.7786666f });
            OnDisplayModeChanged(_minigameNode.Game.GameView.CurrentDisplayMode);
            _minigameNode.Game.GameView.DisplayModeChange += OnDisplayModeChanged;
            _stageHeight                           =  stageHeight;
            _table.Binding                         =  binding;
            _table.DataModel                       =  tableModel;
            _stageViewModels                       =  new StageViewModelBase[_table.DataModel.RowsCount];
            for (int i = 0; i < _table.DataModel.RowsCount; i++)
                _stageViewModels[i] = (StageViewModelBase)_table.DataModel.Data(new Index(i, 0));
            int maxScroll = _table.ContentSize.Height - _table.ViewportSize.Height;
            _table.ContentOffset                   = new Vector2D(0, maxScroll);
            _backgroundProgressNode.Numeric.SetValues(0f, maxScroll, maxScroll);
            _bushesProgressNode.Numeric.SetValues(0f, maxScroll, maxScroll);
            _table.Scroll                          += OnScroll;
        }

        /// <summary>
        /// Stage 1 goes to maxScroll (content height minus viewport height). Any other stage
        /// subtracts GetRowOffset(stage - 1) from the content height, after the viewport height has
        /// been divided by _stageHeight.
        /// </summary>
        public void ScrollToStage(int stage) =>
            _table.ScrollTo(new Vector2D(0, stage == 1
                                                ? _table.ContentSize.Height - _table.ViewportSize.Height
                                                : _table.ContentSize.Height - _table.ViewportSize.Height / _stageHeight -
                                                  _table.GetRowOffset(stage - 1)));

        /// <summary>
        /// First throws if a cached view model has no stage with a matching Id. Each sticker's
        /// state is read from stageModel.Stickers using the sticker's Id as the key. The model is
        /// invalidated once, after all view models are updated.
        /// </summary>
        public void UpdateData(IReadOnlyList<StageModel> stages)
        {
            foreach (var stageViewModel in _stageViewModels)
            {
                var stageModel                 = stages.First(s => s.Id == stageViewModel.Id);
                stageViewModel.Completed              = stageModel.IsCompleted;
                stageViewModel.ContainsNewStickers    = stageModel.ContainsNewStickers;
                stageViewModel.CardsCollected         = stageModel.StickersCompletedCount;
                stageViewModel.ShowCompleteAnimation  = stageModel.ShowCompleteAnimation;
                foreach (var stickerModel in stageViewModel.Stickers)
                {
                    stickerModel.IsCollected = stageModel.Stickers[stickerModel.Id].IsCollected;
                    stickerModel.IsNew       = stageModel.Stickers[stickerModel.Id].IsNew;
                }
            }
            _table.DataModel.Invalidate();
        }

        /// <summary>
        /// If the token is cancelled, the method returns early and leaves the flags set and the
        /// scroll duration changed.
        /// </summary>
        public async Task StartCompleteAnimationAsync(int delayBeforeScrollingMs, int scrollDurationMs
                                                    , int animationDurationMs, CancellationToken token)
        {
            _stageViewModels.ForEach(s => s.ShowAlbumCompleteAnimation = true);
            _table.DataModel.Invalidate();
            // The cast relies on CreateTableNode having installed an InterpolateScrollToBehavior.
            // The default duration is saved so the scroll back to 0 can use scrollDurationMs for
            // this call only.
            var behavior = (InterpolateScrollToBehavior) _table.ScrollToBehaviour;
            var defaultDuration = behavior.Action.DurationInMilliseconds;
            behavior.Action.DurationInMilliseconds = scrollDurationMs;
            await MonosyneTimer.WaitSafeAsync(delayBeforeScrollingMs, _table.FramePulse, token);
            if (token.IsCancellationRequested) return;
            // The animation timer and the scroll to offset 0 run together. Completion waits for
            // both, and the scroll part ends only when ScrollFinished fires, whatever the token
            // says.
            await Task.WhenAll(
                  MonosyneTimer.WaitSafeAsync(animationDurationMs, _table.FramePulse, token)
                , ScrollToPositionAsync(0));
            if (token.IsCancellationRequested) return;
            behavior.Action.DurationInMilliseconds = defaultDuration;
            _stageViewModels.ForEach(s => s.ShowAlbumCompleteAnimation = false);
            _table.DataModel.Invalidate();
        }

        public void BlockScrolling()   => _table.BlockEvents = true;
        public void UnblockScrolling() => _table.BlockEvents = false;

        public void ShowStagesContent() =>
            GetVisibleStageViews().ForEach(v => v.ShowElements());

        public void HideStagesContent(bool animated) =>
            GetVisibleStageViews().ForEach(v => v.HideElements(animated));

        public Task ScrollToBottomAsync() =>
            ScrollToPositionAsync(_table.ContentSize.Height - _table.ViewportSize.Height);

        /// <summary>
        /// IsOpened is set before the transitions start, so a display-mode change during them no
        /// longer resets the offset to the bottom.
        /// </summary>
        public Task FinishAlbumOpeningTransitionAsync(CancellationToken token)
        {
            IsOpened = true;
            return Task.WhenAll(GetVisibleStageViews().Select(v => v.StartOpenAlbumTransitionAsync(token)));
        }

        public Task StartAlbumClosingTransitionAsync(CancellationToken token)
        {
            IsOpened = false;
            return Task.WhenAll(GetVisibleStageViews().Select(v => v.StartCloseAlbumTransitionAsync(token)));
        }

        public void Dispose()
        {
            _minigameNode.Game.GameView.DisplayModeChange -= OnDisplayModeChanged;
            _table.Scroll                                 -= OnScroll;
        }

        /// <summary>
        /// Lazy. Visible items whose view is not an IStageView are skipped, so callers see only
        /// stage rows on screen at the time of enumeration.
        /// </summary>
        private IEnumerable<IStageView> GetVisibleStageViews()
        {
            foreach (var context in _table.CurrentVisibleItems)
            {
                if (_table.TryFindView<IStageView>(context.Index, out var stageView))
                    yield return stageView;
            }
        }

        /// <summary>
        /// Every scroll event starts a new parallel pair of progress-bar actions on the background
        /// bar's frame pulse. The scroll Y is the value, within the 0..maxScroll range set on the
        /// bars.
        /// </summary>
        private void OnScroll(Vector2D position) =>
            new ParallelInterval(
                  new AnimateProgressBarValueAction(_backgroundProgressNode, position.Y, 0f, MathHelper.LinearFloatInterpolationDelegate)
                , new AnimateProgressBarValueAction(_bushesProgressNode, position.Y, 0f, MathHelper.LinearFloatInterpolationDelegate))
                .StartAction(_backgroundProgressNode.FramePulse);

        /// <summary>
        /// Zero resistance on the scroll behaviour, and a linear time function for scroll-to, so
        /// programmatic scrolls move at a constant rate over the action's duration. The initial
        /// bounds are replaced on the first display-mode change.
        /// </summary>
        private static TableNode CreateTableNode(AbstractNode container)
        {
            var tableNode = new TableNode(container.Game, null)
                {
                       DefaultRowResizeMode = ResizeMode.Stretch
                     , BoundingRect         = container.BoundingRect
                };
            var scrollBehavior = new BounceableScrollBehavior(tableNode.FramePulse)
                {
                       Resistance = 0.0f
                };
            tableNode.ScrollBehaviour = scrollBehavior;
            var scrollToBehavior = new InterpolateScrollToBehavior(tableNode.FramePulse);
            scrollToBehavior.Action.TimeFunction = Tweeners.Linear.LinearOnUnitIntervalDelegate;
            tableNode.ScrollToBehaviour          = scrollToBehavior;
            return tableNode;
        }

        /// <summary>
        /// The handler unsubscribes itself before completing the task, so each call completes
        /// exactly one task. If ScrollFinished never fires, the task never completes.
        /// </summary>
        private Task ScrollToPositionAsync(int position)
        {
            var scrollEndedTcs = new TaskCompletionSource<bool>();
            void OnScrollToEnd()
            {
                _table.ScrollToBehaviour.ScrollFinished -= OnScrollToEnd;
                scrollEndedTcs.SetResult(true);
            }
            _table.ScrollToBehaviour.ScrollFinished += OnScrollToEnd;
            _table.ScrollTo(new Vector2D(0 , position));
            return scrollEndedTcs.Task;
        }

        /// <summary>
        /// Example: coefficient 0.8, YOffsetCoefficient 1, minigame height 1000. The extra height
        /// is 1000*1*0.2 = 200, so the container moves up by 100 from its anchor and grows to 1200,
        /// keeping it centred. A coefficient above 1 shrinks it instead.
        /// </summary>
        private void OnDisplayModeChanged(DisplayMode displayMode)
        {
            float coefficient         = _scaler.CalculateScale(displayMode.Width, displayMode.Height);
            var   minigameBoundingRec = _minigameNode.BoundingRect;
            float height              = minigameBoundingRec.Height * _scalingConfig.YOffsetCoefficient * (1 - coefficient);
            float width               = minigameBoundingRec.Width * _scalingConfig.XOffsetCoefficient * (1 - coefficient);
            _albumContainer.TransformModel.Position =
                new Vector2D(_albumContainerOffset.X - width / 2, _albumContainerOffset.Y - height / 2);
            _albumContainer.BoundingRect = new Rectangle(0, 0, (int)(minigameBoundingRec.Width + width) , (int)(minigameBoundingRec.Height + height));
            _table.BoundingRect          = _albumContainer.BoundingRect;
            _table.ViewportSize          = _albumContainer.BoundingRect.Size();
            // The touch area starts half a minigame width to the left and is twice as wide, so
            // drags slightly outside the album still scroll it.
            _table.TouchableArea = new Rectangle(-minigameBoundingRec.Width / 2, 0, minigameBoundingRec.Width * 2,
                                                 _albumContainer.BoundingRect.Height);
            var maxScroll = _table.ContentSize.Height - _table.ViewportSize.Height;
            // The offset snaps to the bottom while the album is closed, or when the new viewport
            // leaves it past the end. Nothing changes when the content fits (maxScroll ≤ 0). Only
            // the bars' Max is updated here, not their current value.
            if ((!IsOpened || _table.ContentOffset.Y > maxScroll) && maxScroll > 0)
            {
                _table.ContentOffset         = new Vector2D(0, maxScroll);
                _backgroundProgressNode.Numeric.Max = maxScroll;
                _bushesProgressNode.Numeric.Max     = maxScroll;
            }
        }
    }
}
