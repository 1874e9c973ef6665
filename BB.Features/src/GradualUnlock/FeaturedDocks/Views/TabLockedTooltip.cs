using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne;
using BB.Assets.Download;
using BB.Features.Inventory.CityTitle.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;

namespace BB.Features.GradualUnlock.FeaturedDocks.Views
{
    /// <summary>
    /// Tooltip for a locked tab that shows a remotely loaded city title inside its layout. The city
    /// view is a RemoteResourceNode sized to the city placeholder and filled in when CityTitlePath
    /// is set. Showing and hiding switch the tooltip's state component between "show" and "hide",
    /// and disposal detaches the city node from its placeholder.
    /// </summary>
    public class TabLockedTooltip : OneWayTooltip, ITabLockedTooltip
    {
        private readonly IControlComponentHolder _tooltipStates;
        private readonly ContainerNode _cityPlaceholder;
        private readonly RemoteResourceNode<ICityTitleView> _cityNode;

        public TabLockedTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager, IRemoteResourceLoader loader) : base(
            rootNode, contentManager, inputManager)
        {
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
            _cityPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("city_placeholder");
            // The node copies the placeholder's bounds once, at construction, and fits its content
            // to that height.
            _cityNode = new RemoteResourceNode<ICityTitleView>(Game, loader, true)
            {
                BoundingRect = _cityPlaceholder.BoundingRect,
                StretchMode = StretchMode.FitToHeight
            };
            _cityPlaceholder.AddChild(_cityNode);

            HideOnTouchSettings = TooltipTouchType.BackgroundAndOut;
        }

        public string CityTitlePath
        {
            // Write-only. Setting it changes the node's Path, from which the remote loader fetches
            // the city title view.
            set => _cityNode.Path = value;
        }

        public void ShowTooltip(ContainerNode placeholder)
        {
            // Shows only while the content is not already attached, so repeated calls do not show
            // it again.
            if (!Content.HasParent())
            {
                Show(placeholder);
            }
        }

        protected override Rectangle GetBoundingRect()
        {
            return Rectangle.Empty;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The state switch runs after base.OnShow; OnHide follows the same order with "hide".
            _tooltipStates.ToState("show");
        }

        protected override void OnHide()
        {
            base.OnHide();
            _tooltipStates.ToState("hide");
        }

        protected override void OnDispose()
        {
            // The city node is detached before base disposal tears down the rest.
            _cityPlaceholder.RemoveChild(_cityNode);
            base.OnDispose();
        }
    }
}
