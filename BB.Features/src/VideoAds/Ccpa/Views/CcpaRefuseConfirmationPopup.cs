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
    /// Asks the player to confirm refusing the policy; it only raises the button events.
    /// </summary>
    internal class CcpaRefuseConfirmationPopup
        : BB.Assets.Popup<Unit>, ICcpaRefuseConfirmationPopup
    {
        public event Action ConfirmButtonClicked = delegate { };
        
        public event Action CancelButtonClicked = delegate { };
        
        public CcpaRefuseConfirmationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var btnConfirm = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_confirm");
            btnConfirm.Clicked += () =>
            {
                ConfirmButtonClicked();
            };
            var btnCancel = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_cancel");
            btnCancel.Clicked += () =>
            {
                CancelButtonClicked();
            };
        }
    }
}
