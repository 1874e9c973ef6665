/*
 * Builds a horizontally scrolling milestone map. A scroll area holds one content container, and
 * that container has four layers: road, page sections, milestones and character. The Add calls
 * fill these layers, and each added section is placed after the previous ones and widens the
 * scrollable content. Paging and position scrolls go through a custom scroll behavior. On every
 * scroll callback the view clamps the offset, raises Scroll and hides the sections that are off
 * screen. The behavior's finish is passed on as ScrollFinished.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    using System;
    using Assets;
    using Monosyne;
    using Milestone;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using System.Collections.Generic;
    using Common.Models;

    internal class BingoProgressiveMilestoneMapView : ContentViewBase
    {
        public event Action Scroll = () => { };
        public event Action ScrollFinished = () => { };

        private readonly ScrollAreaNode _mapScrollAreaNode;
        private readonly BingoProgressiveProgressScrollBehavior _scrollBehavior;
        private readonly ContainerNode _mapSectionsContainer;
        private readonly ContainerNode _mapContentContainer;
        private readonly ContainerNode _mapMilestonesContainer;
        private readonly ContainerNode _mapCharacterContainer;
        private readonly ContainerNode _roadProgressContainer;
        private IReadOnlyCollection<IMilestoneExpandedProgressView> _mapMilestonesViews;
        private readonly List<IBingoProgressiveMapSectionView> _mapSections = new List<IBingoProgressiveMapSectionView>();

        public BingoProgressiveMilestoneMapView(Game game, Size contentSize)
        {
            // The four layer containers share one parent, so a single scroll offset moves road,
            // pages, milestones and character together.
            _mapContentContainer = new ContainerNode(game);
            _roadProgressContainer = new ContainerNode(game);
            _mapContentContainer.AddChild(_roadProgressContainer);
            _mapSectionsContainer = new ContainerNode(game);
            _mapContentContainer.AddChild(_mapSectionsContainer);
            _mapMilestonesContainer = new ContainerNode(game);
            _mapContentContainer.AddChild(_mapMilestonesContainer);
            _mapCharacterContainer = new ContainerNode(game);
            _mapContentContainer.AddChild(_mapCharacterContainer);

            // The viewport and bounding rect both use contentSize; the scrollable content size is
            // set later, by AddMapSection.
            _mapScrollAreaNode = new ScrollAreaNode(game, contentSize);
            _mapScrollAreaNode.BoundingRect = new Rectangle(contentSize);
            _mapScrollAreaNode.AddContent(_mapContentContainer);
            _scrollBehavior = new BingoProgressiveProgressScrollBehavior(game.FramePulse);
            _scrollBehavior.ScrollFinished += OnScrollFinished;
            _mapScrollAreaNode.ScrollBehaviour = _scrollBehavior;
            _mapScrollAreaNode.Scroll += OnScroll;
        }

        public override ContainerNode Content => _mapScrollAreaNode;

        /// <summary>
        /// Scrolling back is possible while any offset remains to the right of zero.
        /// </summary>
        public bool CanScrollPreviousPage => _mapScrollAreaNode.ContentOffset.X > 0;

        /// <summary>
        /// Scrolling forward is possible while content remains past the viewport. For example,
        /// width 3000, view 1000 and offset 1500 leave 500.
        /// </summary>
        public bool CanScrollNextPage => (_mapScrollAreaNode.ContentSize.Width -
                                          _mapScrollAreaNode.BoundingRect.Width -
                                          _mapScrollAreaNode.ContentOffset.X) > 0;

        public float MapWidth => _mapScrollAreaNode.ContentSize.Width;

        public AbstractScrollBarNode ScrollBar
        {
            get { return _mapScrollAreaNode.HorizontalBar; }
            set { _mapScrollAreaNode.HorizontalBar = value; }
        }

        public Vector2D ContentOffset
        {
            get { return _mapScrollAreaNode.ContentOffset; }
            set { _mapScrollAreaNode.ContentOffset = value; }
        }
        
        public void NextPage()
        {
            // The step is one viewport width, cut to the distance left to the end. With width
            // 3000, view 1000 and offset 1500, the step is min(1000, 500) = 500.
            var distance = Math.Min(_mapScrollAreaNode.BoundingRect.Width,
                (_mapScrollAreaNode.ContentSize.Width -
                 _mapScrollAreaNode.BoundingRect.Width -
                 _mapScrollAreaNode.ContentOffset.X));
            _scrollBehavior.Scroll(_mapScrollAreaNode.ContentOffset, distance);
        }

        public void PreviousPage()
        {
            // The backward step is the smaller of the viewport width and the current offset,
            // passed as a negative value. With offset 400 and view 1000, it scrolls -400 and lands
            // at zero.
            var distance = Math.Min(_mapScrollAreaNode.BoundingRect.Width, _mapScrollAreaNode.ContentOffset.X);
            _scrollBehavior.Scroll(_mapScrollAreaNode.ContentOffset, -distance);
        }

        public void ShowEndPage()
        {
            // Jumps straight to the last page by setting the offset, without going through the
            // scroll behavior.
            _mapScrollAreaNode.ContentOffset = new Vector2D(_mapScrollAreaNode.ContentSize.Width - _mapScrollAreaNode.BoundingRect.Width, 0); ;
        }

        public void ScrollToPosition(Vector2D position, float scrollDurationMs)
        {
            // The behavior takes a relative distance, so the target X is turned into one by
            // subtracting the current offset. The Y of position is ignored.
            _scrollBehavior.Scroll(_mapScrollAreaNode.ContentOffset, position.X - _mapScrollAreaNode.ContentOffset.X, scrollDurationMs);
        }

        public void AddMapSection(IBingoProgressiveMapSectionView sectionView)
        {
            _mapSections.Add(sectionView);
            // Each new section starts where the earlier ones end. An empty container puts it at 0;
            // otherwise it goes at the current total width.
            sectionView.Content.TransformModel.PositionX = _mapContentContainer.BoundingRect.IsEmpty() ? 0 : _mapContentContainer.BoundingRect.Width;
            // The width is a running sum of section widths, but the height comes from the first
            // section only. Sections of 800 and 900 give width 1700 at the first section's height.
            _mapContentContainer.BoundingRect = _mapContentContainer.BoundingRect.IsEmpty()
                ? new Rectangle(sectionView.Content.BoundingRect.Size())
                : new Rectangle(new Size(
                    _mapContentContainer.BoundingRect.Width + sectionView.Content.BoundingRect.Width,
                    _mapContentContainer.BoundingRect.Height)
                );
            _mapSectionsContainer.AddChildAsLast(sectionView);
            // Copying the grown size into the scroll area keeps the paging limits and
            // CanScrollNextPage in step with the added sections.
            _mapScrollAreaNode.ContentSize = _mapContentContainer.BoundingRect.Size();
        }

        /// <summary>
        /// Milestones sit on their own layer above the sections; the expanded views are kept for
        /// HidePromoReward.
        /// </summary>
        public void AddMilestones(IReadOnlyCollection<IMilestoneExpandedProgressView> milestoneViews)
        {
            // This replaces any earlier stored collection, so only the last batch is reached by
            // HidePromoReward. Views from earlier batches stay in the layer.
            _mapMilestonesViews = milestoneViews;
            foreach (var milestoneView in milestoneViews)
            {
                _mapMilestonesContainer.AddChild(milestoneView);
            }
        }

        public void AddMilestone(IContentView milestoneView)
        {
            // The single view is added to the layer but not recorded, so HidePromoReward does not
            // reach it.
            _mapMilestonesContainer.AddChild(milestoneView);
        }

        public void AddCharacter(IMilestoneProgressCharacterView characterView)
        {
            _mapCharacterContainer.AddChild(characterView);
        }

        public void HidePromoReward()
        {
            if (_mapMilestonesViews != null)
            {
                foreach (var mapMilestoneExpandedProgressView in _mapMilestonesViews)
                {
                    mapMilestoneExpandedProgressView.HidePromoReward();
                }
            }
        }

        public void AddRoadProgress(IBingoProgressiveRoadProgressView roadProgress)
        {
            _roadProgressContainer.AddChild(roadProgress);
        }

        public void SetMapDrawOrder(BingoProgressiveMapDrawOrderModel mapDrawOrder)
        {
            // The model's pages value applies to the sections layer.
            _roadProgressContainer.DrawOrder = mapDrawOrder.road;
            _mapCharacterContainer.DrawOrder = mapDrawOrder.character;
            _mapMilestonesContainer.DrawOrder = mapDrawOrder.milestones;
            _mapSectionsContainer.DrawOrder = mapDrawOrder.pages;
        }

        private void OnScroll(Vector2D contentOffset)
        {
            // The furthest allowed offset is content width minus viewport width. With 3000 and
            // 1000, an overshoot to 2100 is pulled back to 2000.
            var maxHorizontalOffset = _mapScrollAreaNode.ContentSize.Width - _mapScrollAreaNode.ViewportSize.Width;

            if (contentOffset.X > maxHorizontalOffset)
            {
                _mapScrollAreaNode.ContentOffset = new Vector2D(maxHorizontalOffset, contentOffset.Y);
            }
            else if (contentOffset.X < 0)
            {
                _mapScrollAreaNode.ContentOffset = new Vector2D(0, contentOffset.Y);
            }

            Scroll();

            // Visibility below uses the offset passed in, not the clamped value just written.
            foreach (var mapSection in _mapSections)
            {
                mapSection.Content.Hidden = CheckIsSectionHidden(mapSection, contentOffset);
            }
        }

        private void OnScrollFinished()
        {
            ScrollFinished();
        }

        private bool CheckIsSectionHidden(IContentView mapSection, Vector2D contentOffset)
        {
            // A section is hidden only when it lies wholly left or wholly right of the viewport.
            // With a viewport of 1000, a section at X 2000 and width 1000 stays visible for
            // offsets 1000 to 3000.
            return mapSection.Content.TransformModel.PositionX + mapSection.Content.BoundingRect.Width < contentOffset.X
                   || contentOffset.X + _mapScrollAreaNode.ViewportSize.Width < mapSection.Content.TransformModel.PositionX;
        }
    }
}
