using System;
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.VideoAds.Ccpa.Views
{
    /// <summary>
    /// Privacy-policy popup with accept and refuse buttons and scrollable policy content.
    /// </summary>
    internal class CcpaPrivacyPolicyAcceptancePopup
        : BB.Assets.Popup<Unit>, ICcpaPrivacyPolicyAcceptancePopup
    {
        public event Action AcceptButtonClicked;

        public event Action RefuseButtonClicked;

        private readonly ScrollAreaNode _scrollNode;
        
        public CcpaPrivacyPolicyAcceptancePopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Empty handlers so raising these events never meets a null delegate.
            AcceptButtonClicked = delegate { };
            RefuseButtonClicked = delegate { };

            var btnAccept = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_accept");
            btnAccept.Clicked += () =>
            {
                AcceptButtonClicked();
            };
            var btnRefuse = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_refuse");
            btnRefuse.Clicked += () =>
            {
                RefuseButtonClicked();
            };

            var contentContainer = rootNode.FindByIdAndVerify<ContainerNode>("content_container");
            var scrollBarNode = rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar");
            // The scroll area takes the container's size; content taller than that scrolls with
            // the sprite bar.
            var size = contentContainer.BoundingRect.Size();
            _scrollNode = new ScrollAreaNode(rootNode.Game, size)
            {
                BoundingRect = new Rectangle(size),
                ViewportSize = size,
                VerticalBar = scrollBarNode
            };
            contentContainer.AddChild(_scrollNode);
        }

        public void SetPrivacyPolicyContentView(ICcpaPrivacyPolicyAcceptancePopupContentView view)
        {
            // The popup takes ownership of the content view, so disposing the popup disposes it
            // too.
            AddOwnership(view);
            var viewContent = view.Content;
            // The content size has to be set before adding the content so the scroll range fits
            // it.
            _scrollNode.ContentSize = viewContent.BoundingRect.Size();
            _scrollNode.AddContent(viewContent);
        }
    }
}
