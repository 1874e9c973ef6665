/*
 * Content view for the CCPA popup: it finds the privacy policy link button in its scene and raises
 * its own PrivacyPolicyLinkClicked event for each click on that button.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.VideoAds.Ccpa.Views
{
    internal class CcpaPrivacyPolicyAcceptancePopupContentView
        : UiControl, ICcpaPrivacyPolicyAcceptancePopupContentView
    {
        /// <summary>
        /// Starts with an empty delegate, so it can be raised without a null check when nobody is
        /// subscribed.
        /// </summary>
        public event Action PrivacyPolicyLinkClicked = delegate { };
        
        public CcpaPrivacyPolicyAcceptancePopupContentView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var btnPrivacyPolicyLink = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_privacy_policy_link");
            btnPrivacyPolicyLink.Clicked += () =>
            {
                PrivacyPolicyLinkClicked();
            };
        }
    }
}
