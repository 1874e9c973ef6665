/*
 * Vertically scrolling map that stacks equal-height section containers, with index 0 at the bottom
 * of the content and the highest index at offset 0. CreateContainers must run first to size the
 * content and the arrays; AddSection and AddSectionWithOverlay then create per-index containers on
 * demand in a picture layer and an overlay layer. Every scroll passes through OnScroll, which
 * clamps the offset to the current block limits, reports which section indices are in view and
 * raises top and bottom border events. Async scrolls drive the shared MapScrollToBehavior and
 * complete when it raises ScrollFinished.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.App.Map.Views
{
    public class MapView : ContentViewBase, IMapView
    {
        /// <summary>
        /// Duration used by every overload that takes none; ScrollToOffsetAsync writes its duration
        /// into the behavior on each call, so this value has to be passed back in.
        /// </summary>
        private const int ScrollToDuration = 500;

        public event Action TopReached = () => { };
        public event Action BottomReached = () => { };

        public event Action TopLeft = () => { };
        public event Action BottomLeft = () => { };
        public event Action<IntRange> SectionsVisibilityChanged = (a) => { };
        /// <summary>
        /// From is the lowest visible section index and To the highest; Empty until the first
        /// scroll event.
        /// </summary>
        public IntRange CurrentVisibleRange { get; private set; } = IntRange.Empty;

        private readonly Game _game;
        private readonly Size _sectionSize;
        /// <summary>
        /// Half the viewport height, used to convert between offset (the viewport's top edge in
        /// content space) and position (its center).
        /// </summary>
        private readonly float _halfViewportHeight;

        private readonly MapScrollAreaNode _scroll;
        private readonly MapScrollToBehavior _scrollToBehavior;

        private ContainerNode[] _sections;
        private ContainerNode[] _sectionOverlays;
        private int _sectionsCount;

        /// <summary>
        /// Largest reachable offset: content height minus viewport height minus one, never below 0.
        /// </summary>
        private float _maxContentOffset;

        /// <summary>
        /// Block limits that OnScroll clamps the offset into; the properties below keep them within
        /// 0 and _maxContentOffset.
        /// </summary>
        private float _topContentOffsetLimit;

        private float _bottomContentOffsetLimit;

        //To make all text above any picture;
        private ContainerNode _sectionsContainer;
        private ContainerNode _sectionsOverlayContainer;

        /// <summary>
        /// Content height stays zero until CreateContainers. The viewport height comes from the
        /// current projection and must be set before _halfViewportHeight is read from it.
        /// </summary>
        public MapView(Game game, Size sectionSize)
        {
            _game = game;
            _sectionSize = sectionSize;
            _scroll = new MapScrollAreaNode(game, new Size(sectionSize.Width, 0), 0);
            _scroll.ViewportSize = new Size(sectionSize.Width, (int) game.GetCurrentProjection().Height);
            _scrollToBehavior = new MapScrollToBehavior(_scroll.FramePulse) {ScrollToDuration = ScrollToDuration};
            _scroll.ScrollToBehaviour = _scrollToBehavior;
            _scroll.AddOwnership(_scrollToBehavior);
            _scroll.Scroll += OnScroll;
            SectionsContentContainer = new ControlNode(_game, 1);
            _scroll.AddContent(SectionsContentContainer);
            _halfViewportHeight = _scroll.ViewportSize.Height / 2f;
        }

        private float TopContentOffsetLimit
        {
            get => _topContentOffsetLimit;
            set => _topContentOffsetLimit = Math.Max(0, value);
        }

        private float BottomContentOffsetLimit
        {
            get => _bottomContentOffsetLimit;
            set => _bottomContentOffsetLimit = Math.Min(_maxContentOffset, value);
        }

        public override ContainerNode Content => _scroll;
        public float SectionHeight => _sectionSize.Height;
        public bool AtTop { get; private set; }
        public bool AtBottom { get; private set; }
        public ContainerNode SectionsContentContainer { get; }

        /// <summary>
        /// Must be called before any section is added, since the arrays and both layer containers
        /// are created here. Example: 5 sections of height 1000 with an 800 viewport give content
        /// height 5000 and _maxContentOffset 4199. Both block limits are reset to the full range.
        /// </summary>
        public void CreateContainers(int sectionsCount)
        {
            _sectionsCount = sectionsCount;
            _sections = new ContainerNode[sectionsCount];
            _sectionOverlays = new ContainerNode[sectionsCount];

            _sectionsContainer = CreateContainer();
            _sectionsOverlayContainer = CreateContainer();

            _scroll.ContentSize = new Size(_scroll.ContentSize.Width,
                _sectionSize.Height * sectionsCount);
            _sectionsOverlayContainer.BoundingRect = new Rectangle(0, 0, _scroll.ContentSize.Width,
                _scroll.ContentSize.Height);
            _maxContentOffset = Math.Max(0, _scroll.ContentSize.Height - _scroll.ViewportSize.Height - 1);

            _topContentOffsetLimit = 0;
            _bottomContentOffsetLimit = _maxContentOffset;
        }

        /// <summary>
        /// Creates the container for index on first use; an index outside 0 to count - 1 throws.
        /// With deriveDrawOrder the container takes the view's draw order, which RemoveSection and
        /// ResetDrawOrder set back to index.
        /// </summary>
        public void AddSection(int index, IContentView sectionView, bool deriveDrawOrder = false)
        {
            var container = _sections[index] ?? CreateSectionContainer(index);
            if (deriveDrawOrder)
                container.DrawOrder = sectionView.Content.DrawOrder;
            container.AddChild(sectionView);
        }

        /// <summary>
        /// The section's ContentOverlay goes into the overlay layer at the same offset as the
        /// section itself.
        /// </summary>
        public void AddSectionWithOverlay(int index, IMapSectionView sectionView, bool deriveDrawOrder = false)
        {
            AddSection(index, sectionView, deriveDrawOrder);
            var overlay = _sectionOverlays[index] ?? CreateSectionOverlayContainer(index);
            overlay.AddChild(sectionView.ContentOverlay);
        }

        /// <summary>
        /// NoDispose leaves the view intact so it can be added to a section again later.
        /// </summary>
        public void RemoveSection(int index, IMapSectionView sectionView)
        {
            if (_sections[index] != null)
            {
                _sections[index].RemoveChild(sectionView, ComponentRemoveMode.NoDispose);
                _sections[index].DrawOrder = index;
            }

            _sectionOverlays[index]?.RemoveChild(sectionView.ContentOverlay, ComponentRemoveMode.NoDispose);
        }

        public void ResetDrawOrder(int index)
        {
            if (_sections[index] != null)
            {
                _sections[index].DrawOrder = index;
            }
        }

        public float CurrentOffset
        {
            get => _scroll.ContentOffset.Y;
            set => _scroll.ContentOffset = new Vector2D(0, value);
        }

        /// <summary>
        /// E.g. with an 800 viewport, offset 4100 equals position 4500, the middle of section 0 in
        /// a map of five sections of height 1000.
        /// </summary>
        public float CurrentPosition
        {
            get => CurrentOffset + _halfViewportHeight;
            set => CurrentOffset = value - _halfViewportHeight;
        }

        /// <summary>
        /// Cancelling the token stops the scroll through CancelScroll, and any scroll already
        /// running is cancelled first. ScrollFinished is subscribed before ScrollTo starts so the
        /// finish cannot be missed; the awaited task ignores the token and completes only on
        /// ScrollFinished.
        /// </summary>
        public async Task ScrollToOffsetAsync(float offset, float duration, CancellationToken token)
        {
            using (token.Register(CancelScroll))
            {
                CancelScroll();
                _scrollToBehavior.ScrollToDuration = duration;
                var scrollFinished = TaskUtils.FromEvent((Action e) => _scrollToBehavior.ScrollFinished += e,
                    (Action e) => _scrollToBehavior.ScrollFinished -= e, CancellationToken.None);
                _scroll.ScrollTo(new Vector2D(0, offset));
                await scrollFinished;
            }
        }

        public Task ScrollToOffsetAsync(float offset, CancellationToken token)
        {
            return ScrollToOffsetAsync(offset, ScrollToDuration, token);
        }

        public Task ScrollToPositionAsync(float position, float duration, CancellationToken token)
        {
            var offset = position - _halfViewportHeight;
            return ScrollToOffsetAsync(offset, duration, token);
        }

        public Task ScrollToPositionAsync(float position, CancellationToken token)
        {
            return ScrollToPositionAsync(position, ScrollToDuration, token);
        }

        /// <summary>
        /// Centers the section in the viewport, e.g. index 0 of 5 with height 1000 targets position
        /// 4500, which is offset 4100 with an 800 viewport.
        /// </summary>
        public Task ScrollToSectionAsync(int index, CancellationToken token)
        {
            var position = GetSectionPosition(index);
            return ScrollToPositionAsync(position, token);
        }

        public void GoToSection(int index)
        {
            CurrentPosition = GetSectionPosition(index);
        }

        /// <summary>
        /// Lower offsets show higher section indices, so ScrollUp moves toward the last section. As
        /// async void, the call returns at once and nothing awaits the scroll.
        /// </summary>
        public async void ScrollUp()
        {
            var nextOffset = _scroll.ContentOffset.Y - _sectionSize.Height;
            await ScrollToOffsetAsync(nextOffset, ScrollToDuration, CancellationToken.None);
        }

        public async void ScrollDown()
        {
            var nextOffset = _scroll.ContentOffset.Y + _sectionSize.Height;
            await ScrollToOffsetAsync(nextOffset, ScrollToDuration, CancellationToken.None);
        }

        /// <summary>
        /// A positive offset moves toward offset 0 by that amount.
        /// </summary>
        public Task ScrollAsync(float offset, CancellationToken token)
        {
            var currentOffset = _scroll.ContentOffset.Y;
            var nextOffset = currentOffset - offset;
            return ScrollToOffsetAsync(nextOffset, ScrollToDuration, token);
        }

        /// <summary>
        /// Stops both of the scroll area's behaviours, the free scroll and the animated ScrollTo.
        /// </summary>
        public void CancelScroll()
        {
            _scroll.ScrollBehaviour.Cancel();
            _scroll.ScrollToBehaviour.Cancel();
        }

		/// <summary>
		/// Top sets the limit to the offset of section index, keeping higher sections out of view
		/// above it; e.g. 5 sections of 1000 and index 2 give 2000. Bottom sets _maxContentOffset -
		/// index * height, e.g. 4199 - 1000 = 3199 for index 1. Both go through the clamping
		/// setters.
		/// </summary>
		public void BlockScrolling(int index, ScrollBlockPosition blockPosition)
		{
			if (blockPosition == ScrollBlockPosition.Top)
			{
				var max = _scroll.ContentSize.Height - (index + 1) * _sectionSize.Height;
				TopContentOffsetLimit = max;
				return;
			}
			var min = _maxContentOffset - index * _sectionSize.Height;
			BottomContentOffsetLimit = min;
		}

		/// <summary>
		/// Restores the full range on the given side.
		/// </summary>
		public void UnblockScrolling(ScrollBlockPosition blockPosition)
		{
			if (blockPosition == ScrollBlockPosition.Top)
			{
				TopContentOffsetLimit = 0;
				return;
			}
			BottomContentOffsetLimit = _maxContentOffset;
		}
		
        /// <summary>
        /// The clamped offset, not the raw one, feeds the visible range and border checks.
        /// </summary>
        private void OnScroll(Vector2D contentOffset)
        {
            if (!ValidateContentOffsetLimits(contentOffset.Y, out var currentContentOffset))
            {
                _scroll.EnforceContentOffset(currentContentOffset);
            }

            HandleVisibleRange(currentContentOffset);

            HandleBorders(currentContentOffset);
        }


        /// <summary>
        /// Returns false with the nearer limit when the offset lies outside the range, and true
        /// with the offset unchanged otherwise.
        /// </summary>
        private bool ValidateContentOffsetLimits(float contentOffset, out float expectedContentOffset)
        {
            if (contentOffset < TopContentOffsetLimit)
            {
                expectedContentOffset = TopContentOffsetLimit;
                return false;
            }

            if (contentOffset > BottomContentOffsetLimit)
            {
                expectedContentOffset = BottomContentOffsetLimit;
                return false;
            }

            expectedContentOffset = contentOffset;
            return true;
        }

        /// <summary>
        /// E.g. 5 sections of 1000, offset 2500, viewport 800: the top edge gives floor(5 - 2.5) =
        /// 2 and the bottom edge floor(5 - 3.3) = 1, so the range is From 1 To 2. The raw indices
        /// are compared with the stored range, which is stored after Fit(0, count - 1).
        /// </summary>
        private void HandleVisibleRange(float contentOffset)
        {
            var firstContainerIndex = CalculateContainerIndex(contentOffset);
            var lastContainerIndex = CalculateContainerIndex(contentOffset + _scroll.ViewportSize.Height);
            if (CurrentVisibleRange.To != firstContainerIndex ||
                CurrentVisibleRange.From != lastContainerIndex)
            {
                var range = new IntRange(lastContainerIndex, firstContainerIndex);
                range = range.Fit(0, _sectionsCount - 1);
                SectionsVisibilityChanged(range);
                CurrentVisibleRange = range;
            }
        }

        /// <summary>
        /// The checks run in order with early returns. Within 1 of offset 0, AtTop is set and
        /// TopReached fires on every scroll event there. Within 1 of _maxContentOffset, TopLeft
        /// fires first if AtTop was set, then BottomReached fires each time.
        /// </summary>
        private void HandleBorders(float contentOffset)
        {
            if (contentOffset < 1)
            {
                AtTop = true;
                TopReached();
                return;
            }

            if (_maxContentOffset - contentOffset < 1)
            {
                if (AtTop)
                {
                    AtTop = false;
                    TopLeft();
                }
                AtBottom = true;
                BottomReached();
                return;
            }

            if (AtTop && contentOffset > 1)
            {
                AtTop = false;
                TopLeft();
                return;
            }

            // Reached only when the offset is outside both border zones, so once AtBottom is reset
            // BottomLeft fires a single time after leaving the bottom.
            if (AtBottom && contentOffset - _maxContentOffset < 1)
            {
                AtBottom = false;
                BottomLeft();
            }
        }

        /// <summary>
        /// Placed at the section's content offset, with DrawOrder equal to index, the value
        /// RemoveSection and ResetDrawOrder restore.
        /// </summary>
        private ContainerNode CreateSectionContainer(int index)
        {
            var container =
                new ContainerNode(_game, 1)
                {
                    BoundingRect = new Rectangle(_sectionSize),
                    TransformModel = {Position = new Vector2D(0, GetSectionOffset(index))},
                    DrawOrder = index
                };
            _sections[index] = container;
            _sectionsContainer.AddChild(container);
            return container;
        }

        /// <summary>
        /// Same placement as the section container, with no draw order set.
        /// </summary>
        private ContainerNode CreateSectionOverlayContainer(int index)
        {
            var container =
                new ContainerNode(_game, 1)
                {
                    BoundingRect = new Rectangle(_sectionSize),
                    TransformModel = {Position = new Vector2D(0, GetSectionOffset(index))}
                };
            _sectionOverlays[index] = container;
            _sectionsOverlayContainer.AddChild(container);
            return container;
        }

        /// <summary>
        /// Appended last, so the overlay layer, created second, follows the section layer.
        /// </summary>
        private ContainerNode CreateContainer()
        {
            var container = new ContainerNode(_game, 1);
            SectionsContentContainer.AddChildAsLast(container);
            return container;
        }

        /// <summary>
        /// Reverses the indices: with 5 sections of 1000, index 0 sits at 4000 and index 4 at 0.
        /// </summary>
        private float GetSectionOffset(int index)
        {
            return (_sectionsCount - index - 1) * _sectionSize.Height;
        }

        private float GetSectionPosition(int index)
        {
            return GetSectionOffset(index) + _sectionSize.Height / 2.0f;
        }

        /// <summary>
        /// Maps a content y to a section index counted from the bottom; see HandleVisibleRange for
        /// a worked example.
        /// </summary>
        private int CalculateContainerIndex(float offset)
        {
            return (int) Math.Floor(_sectionsCount - offset / _sectionSize.Height);
        }
    }
    
}
