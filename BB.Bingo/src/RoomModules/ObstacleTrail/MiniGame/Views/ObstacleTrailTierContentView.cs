/*
 * Holds the map screen of a tier. It finds placeholders and a state holder by id, then builds a
 * progress bar and a scrolling background on nodes of the same root. The current and next map
 * pages live in two placeholders. AddNewPage moves the next page into the current slot and
 * installs a new next page. Zoom and page-slide animations are state switches on one
 * "container_ph" holder, and an inventory popup can be attached and removed.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailTierContentView : UiControl, IObstacleTrailTierContentView, IDisposableOwner
    {
        private readonly ContainerNode _pageCurrentTierPlaceholder;
        private readonly ContainerNode _pageNextTierPlaceholder;
        private readonly IControlComponentHolder _containerStates;
        private readonly ContainerNode _inventoryPopupPlaceholder;
        

        public ObstacleTrailTierContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _pageCurrentTierPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("page_current_tier_ph");
            _pageNextTierPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("page_next_tier_ph");
            _containerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("container_ph");
            _inventoryPopupPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("inventory_popup_ph");

            CenterContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("rewards_ph_center");
            // The background strip is built on the "map_scroll_content" node found through the
            // base class's root field.
            ScrollableBackgroundComponent = new ObstacleTrailScrollableBackgroundComponent(_rootNode.FindByIdAndVerify<ContainerNode>("map_scroll_content"));
           
            // This wraps the same "pbar_anim_cont" node that the progress bar uses for its start
            // states.
            LevelRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("pbar_anim_cont");

            // The progress bar runs its own id lookups on the whole root, so its ids must be
            // unique under it.
            ProgressBar = new ObstacleTrailProgressBarComponent(rootNode);
            FramePulse = rootNode.GetFramePulse();
        }

        public IFramePulse FramePulse { get; }

        public IObstacleTrailMapPartWithObstacleView PageCurrentTierView { get; private set; }
        public IObstacleTrailMapPartView PageNextTierView { get; private set; }
        public IObstacleTrailProgressBarComponent ProgressBar { get; }
        public IObstacleTrailInventoryView InventoryView { get; private set; }
        public IRewardsComponent LevelRewardsComponent { get; }
        public ContainerNode CenterContainerNode { get; }
        public IObstacleTrailScrollableBackgroundComponent ScrollableBackgroundComponent { get; }

        public void SetCurrentPageView(IObstacleTrailMapPartWithObstacleView view)
        {
            PageCurrentTierView = view;
            _pageCurrentTierPlaceholder.AddChild(PageCurrentTierView);
        }

        public void SetNextPageView(IObstacleTrailMapPartView view)
        {
            PageNextTierView = view;
            _pageNextTierPlaceholder.AddChild(PageNextTierView);
        }

        public void AddNewPage(IObstacleTrailMapPartView view)
        {
            // The old current page is detached before anything else is moved, so the current
            // placeholder is empty when the next page arrives.
            PageCurrentTierView.RemoveFromParentSafe();
            // The former next page is re-parented into the current-page placeholder.
            var nextPage = (IObstacleTrailMapPartWithObstacleView) PageNextTierView;
            // The page is detached first so that it has no parent when it is added to the current
            // placeholder.
            nextPage.RemoveFromParentSafe();
            SetCurrentPageView(nextPage);
            SetNextPageView(view);
        }

        public Task ZoomInAnimationAsync(CancellationToken token)
        {
            return _containerStates.ToStateAsync("zoom_in", token);
        }

        public Task ZoomOutAnimationAsync(CancellationToken token)
        {
            return _containerStates.ToStateAsync("zoom_out", token);
        }

        public Task ZoomFinalAnimationAsync(CancellationToken token)
        {
            return _containerStates.ToStateAsync("zoom_final", token);
        }

        public void ZoomInState()
        {
            _containerStates.ToState("zoom");
        }

        public void StartTierSlideAnimation()
        {
            _containerStates.ToState("start_page_anim");
        }

        public void FinishTierSlideAnimation()
        {
            _containerStates.ToState("end_page_anim");
        }

        public void TransitionSlideAnimation()
        {
            // The state name embeds the next page's TransitionType, so each transition type needs
            // a matching "page_..._anim" state.
            _containerStates.ToState($"page_{PageNextTierView.TransitionType}_anim");
        }

        public void AddInventoryView(IObstacleTrailInventoryView contentView)
        {
            InventoryView = contentView;
            _inventoryPopupPlaceholder.AddChild(contentView);
        }

        /// <summary>
        /// This expects a prior AddInventoryView, and it clears the reference afterwards.
        /// </summary>
        public void RemoveInventoryView()
        {
            _inventoryPopupPlaceholder.RemoveChild(InventoryView);
            InventoryView = null;
        }
    }
}
