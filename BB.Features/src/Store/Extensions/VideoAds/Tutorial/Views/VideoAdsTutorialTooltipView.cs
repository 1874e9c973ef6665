/*
 * Tutorial tooltip that raises Hidden when it hides, which ShowVideoAdsTutorialCommand awaits
 * before sending an impression.
 */
using System;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.UI;
using BB.UI.Controls;

namespace BB.Features.Store.Extensions.VideoAds.Tutorial.Views
{
    internal class VideoAdsTutorialTooltipView : OneWayTooltip, IVideoAdsTutorialTooltipView
    {
        public event Action Hidden = () => { };

        public VideoAdsTutorialTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            HideOnTouchSettings = TooltipTouchType.None;
            RemoveOnHide = true;
            ForceAcceptOnHide = true;
        }

        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;

        protected override void OnHide()
        {
            base.OnHide();
            // Raised after the base hide logic; the empty initial delegate means it never needs a
            // null check.
            Hidden();
        }
    }
}
