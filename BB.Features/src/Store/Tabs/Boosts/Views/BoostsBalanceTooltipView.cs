/*
 * Tooltip for one boost. It shows the description text for a global boost or the city name
 * otherwise, always the boost name, and optionally a badge icon and one extra item view. The
 * constructor looks up every node by id. On hide, the icon and extra items are removed and
 * ShowingTask completes, so a caller can await the tooltip's closing. BoostViewModel is a separate
 * wrapper that exposes a StoreBoostModel through ViewModelBase.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Common.Extension;
using BB.Features.Infra;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Animation.Neo.Animators.Models;
using Monosyne.Scene.Components;
using Monosyne.Scene.Components.Animation.Neo.Animators;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal class BoostsBalanceTooltipView : OneWayTooltip, IBoostsBalanceTooltipView
    {
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly IControlComponentHolder _descriptionStates;

        private readonly AbstractTextRendererNode _boostDescriptionNode;
        private readonly AbstractTextRendererNode _boostNameNode;
        private readonly AbstractTextRendererNode _roomNameNode;
        private readonly ContainerNode _boostIconPh;

        private readonly IControlComponentHolder _extraItemsStates;
        private readonly ContainerNode _contentContainer;

        private readonly TimeSpan _criticalSeconds;
        /// <summary>
        /// Completed in OnHide. SetResult can succeed only once per TaskCompletionSource, so each
        /// instance supports a single hide.
        /// </summary>
        private readonly TaskCompletionSource<Unit> _showingTcs;
        private IContentView _currentIconView;

        public BoostsBalanceTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager, IBadgeViewFactory badgeViewFactory,
            IStoreBoostsSettings storeBoostsSettings) : base(rootNode, contentManager, inputManager)
        {
            _badgeViewFactory = badgeViewFactory;
            // Time-left threshold at or below which an active boost's badge switches to the
            // critical style.
            _criticalSeconds = storeBoostsSettings.CriticalSeconds;
            _descriptionStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("description_states");
            _boostDescriptionNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_boost_description");
            _boostNameNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_boost_name");
            _roomNameNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_city_name");
            _boostIconPh = _rootNode.FindByIdAndVerify<ContainerNode>("boost_icon_ph");

            _extraItemsStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("extra_items_states");
            _contentContainer = _rootNode.FindByIdAndVerify<ContainerNode>("content_container");

            ForceAcceptOnHide = true;
            HideOnTouchSettings = TooltipTouchType.Default;

            _showingTcs = new TaskCompletionSource<Unit>();
        }

        public Task ShowingTask => _showingTcs.Task;

        /// <summary>
        /// Global versus city is decided only by CityId 0 through IsGlobal. The state switch picks
        /// which text node is visible, and only that node's text is set.
        /// </summary>
        public void SetTooltipData(StoreBoostModel storeBoostModel, bool withIcon)
        {
            if (storeBoostModel.IsGlobal)
            {
                _descriptionStates.ToState("text_view");
                _boostDescriptionNode.SetText(storeBoostModel.BoostTooltipData.TooltipDescription);
            }
            else
            {
                _descriptionStates.ToState("room_view");
                _roomNameNode.SetText(storeBoostModel.CityName);
            }

            _boostNameNode.SetText(storeBoostModel.Name);

            if (withIcon)
            {
                SetTooltipIcon(storeBoostModel);
            }
        }

        /// <summary>
        /// Only the first item is used and the rest are ignored. With no items, the extra-items
        /// state and container stay unchanged.
        /// </summary>
        public void SetTooltipItemsViews(params IBoostsBalanceTooltipItemView[] items)
        {
            var currentItem = items.FirstOrDefault();

            if (currentItem != null)
            {
                _extraItemsStates.ToState("show");
                _contentContainer.AddChild(currentItem);
            }
        }

        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }

        protected override void OnHide()
        {
            RemoveTooltipIcon();
            RemoveTooltipItems();
            // The result is set before base.OnHide runs, after icon and items are removed, so
            // awaiters see a cleared tooltip.
            _showingTcs.SetResult(Unit.Nothing);

            base.OnHide();
        }

        private void RemoveTooltipItems()
        {
            _extraItemsStates.ToState("default");
            _contentContainer.RemoveAllChildren();
        }

        private void RemoveTooltipIcon()
        {
            // Removes whatever icon SetTooltipIcon last stored. If no icon was set, the field is
            // still null when this runs.
            _boostIconPh.RemoveChild(_currentIconView);
        }

        /// <summary>
        /// The critical check comes after the room-related check, so it overrides it. For example,
        /// an active DoubleXp boost for city 3 with time left under CriticalSeconds ends up with
        /// the Critical style.
        /// </summary>
        private void SetTooltipIcon(StoreBoostModel storeBoostModel)
        {
            var badgeView = _badgeViewFactory.CreateBoostBadge(storeBoostModel.Type);

            if (storeBoostModel.IsRoomRelatedGlobalBoost())
            {
                badgeView.BackStyle = BoostBackgroundStyleType.RoomRelatedGlobalBoost;
            }

            if (storeBoostModel.IsActive && storeBoostModel.Expiration.TimeLeft() <= _criticalSeconds)
            {
                badgeView.BackStyle = BoostBackgroundStyleType.Critical;
            }

            // The badge is centred on the placeholder's bounding-rect midpoint, then added with
            // scaling.
            badgeView.Content.TransformModel.Position = _boostIconPh.BoundingRect.GetMidpoint();
            
            _currentIconView = badgeView;
            
            _boostIconPh.AddWithScaling(badgeView);
        }
    }

    public class BoostViewModel : ViewModelBase
    {
        public readonly StoreBoostModel BoostModel;

        public BoostViewModel(StoreBoostModel boostModel)
        {
            BoostModel = boostModel;
        }
    }
}
