/*
 * Community popup that lists item views in a scrolling layout group. SetItemViews adds each view,
 * forwards its Clicked as LinkButtonClicked and sizes the scroll content to their total height.
 * ShowAsync and HideAsync drive the popup state machine, and the close button closes the popup
 * through the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Features.Community.Configs;
using BB.Assets;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views.Popups
{
    internal class FaceliftCommunityPopupView: Popup<Unit>, IFaceliftCommunityPopupView
    {
        public event Action<CommunityPopupItemConfig> LinkButtonClicked = _ => {};
        
        private readonly AbstractLayoutGroupNode _layoutGroupNode;
        private readonly IControlComponentHolder _popupStates;
        private readonly ScrollAreaNode _scrollAreaNode;

        public FaceliftCommunityPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
               : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_stm");
            _layoutGroupNode = rootNode.FindByIdAndVerify<AbstractLayoutGroupNode>("follow_us_layout");
            _scrollAreaNode = rootNode.FindByIdAndVerify<ScrollAreaNode>("scroll_area");
            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            HandleCloseButton(closeButton);
        }

        public void SetItemViews(IReadOnlyList<IFaceliftCommunityPopupItemView> itemViews)
        {
            // Heights are summed from each item's bounding rect, e.g. three items 120 high give a
            // content height of 360; an empty list sets it to 0.
            int height = 0;
            
            foreach (var itemView in itemViews)
            {
                height += itemView.Content.BoundingRect.Height;
                
                // Each item's click is re-raised with its config, so subscribers handle every item
                // through one event.
                itemView.Clicked += model => LinkButtonClicked(model);
                _layoutGroupNode.AddLayoutElement(itemView);
            }
            
            // Only the height changes; the existing content width is kept.
            var width = _scrollAreaNode.ContentSize.Width;
            _scrollAreaNode.ContentSize = new Size(width, height);
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
