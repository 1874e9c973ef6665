/*
 * Scrolls a horizontal strip of equally sized background sections to follow progress.
 * SetSectionFactory supplies the section views, and SetupProgress builds the section models and
 * sets the start offset. It also converts progress points to pixels through _pointWidth.
 * ScrollToProgressAsync installs an animated scroll behaviour and waits until a reported X offset
 * reaches the target.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Features.Infra;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailScrollableBackgroundComponent : IObstacleTrailScrollableBackgroundComponent
    {
        /// <summary>
        /// Used both as the row count of the table model and as one extra section appended past the
        /// maximum.
        /// </summary>
        private const int ScrollRowsAmount = 1;
        
        private readonly TableNode _sectionsTable;
        /// <summary>
        /// Every section is the size of the root's bounds, so each one fills one screen-width
        /// column.
        /// </summary>
        private readonly Size _sectionSize;
        /// <summary>
        /// Pixels per progress point; it is set by SetupProgress, and until then conversions yield
        /// 0.
        /// </summary>
        private float _pointWidth;
        private double _scrollThreshold;
        
        /// <summary>
        /// One completion source per scroll; it is replaced in the finally block so the next scroll
        /// waits afresh.
        /// </summary>
        private TaskCompletionSource<Unit> _scrollTaskSource = new TaskCompletionSource<Unit>();

        public ObstacleTrailScrollableBackgroundComponent(ContainerNode root)
        {
            _sectionSize = root.BoundingRect.Size();
            _sectionsTable = new TableNode(root.Game, null, 0)
            {
                BoundingRect = new Rectangle(_sectionSize), 
                DefaultColumnWidth = _sectionSize.Width,
                DefaultRowHeight = _sectionSize.Height
            };
            root.AddChild(_sectionsTable);
        }
        
        public void SetSectionFactory(Func<IObstacleTrailBackgroundView> factory, int sectionsInitialCapacity)
        {
            _sectionsTable.Binding = new TableNodeBindingBuilder()
                .Add<ObstacleTrailBackgroundSectionViewModel, ObstacleTrailBackgroundView>(factory,
                    sectionsInitialCapacity)
                .Build();
        }

        public void SetupProgress(float value, float max, float perSectionPoints)
        {
            // E.g. max 25 and 10 points per section give ceil(2.5)+1 = 4 sections; with a
            // 500-pixel width, _pointWidth is 50.
            var sectionsTotalAmount = (int) Math.Ceiling(max / perSectionPoints) + ScrollRowsAmount;
            _pointWidth = _sectionSize.Width / perSectionPoints;

            var sections = new ObstacleTrailBackgroundSectionViewModel[sectionsTotalAmount];
            for (var i = 0; i < sectionsTotalAmount; i++)
            {
                // Only the first section's model receives true.
                sections[i] = new ObstacleTrailBackgroundSectionViewModel(i == 0);
            }

            _sectionsTable.DataModel = new TableModel<ObstacleTrailBackgroundSectionViewModel>(ScrollRowsAmount, sections.Length, sections);
            _sectionsTable.ContentOffset = 
                new Vector2D(ConvertProgressToOffset(value >= max ? max : value), 0);
            // With no behaviour set, the offset stays fixed until ScrollToProgressAsync installs
            // one.
            _sectionsTable.ScrollBehaviour = null;
        }
        
        /// <summary>
        /// Completes when a reported offset X reaches the target, not when the animation ends.
        /// Cancellation of the token also ends the wait.
        /// </summary>
        public async Task ScrollToProgressAsync(float progress, float scrollDurationMs, CancellationToken token)
        {
            _scrollThreshold = ConvertProgressToOffset(progress);
            var behavior = new AnimateOffsetChanged(_sectionsTable.ContentOffset, scrollDurationMs);
            behavior.OffsetXChanged += OnBackgroundScroll;
            _sectionsTable.ScrollBehaviour = behavior;
                
            // Cancellation ends this wait. If the target is never reached and the token is never
            // cancelled, the wait never finishes.
            var source = _scrollTaskSource;
            try
            {
                // TrySetCanceled makes the await throw when the token fires; disposing the
                // registration stops later cancellations from touching this source.
                using (token.Register(() => source.TrySetCanceled()))
                {
                    await source.Task;
                }
                // Covers a token cancelled after the target was already reached.
                token.ThrowIfCancellationRequested();
            }
            finally
            {
                // The behaviour stays installed on the table; only the handler and the completion
                // source are reset.
                behavior.OffsetXChanged -= OnBackgroundScroll;
                _scrollTaskSource = new TaskCompletionSource<Unit>();
            }
        }

        private void OnBackgroundScroll(Vector2D position)
        {
            // The comparison assumes progress only increases, so the offset grows to the right.
            if (position.X >= _scrollThreshold)
            {
                _scrollTaskSource.TrySetResult(Unit.Nothing);
            }
        }
        
        private float ConvertProgressToOffset(float progress)
        {
            // E.g. progress 12 at 50 pixels per point gives offset 600.
            return progress * _pointWidth;
        }
    }
}
