/*
 * Exposes the gift center button found under the given scene node as a plain Clicked event, so
 * listeners never subscribe to the scene node directly.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class GiftCenterButtonComponent: IGiftCenterButtonComponent
    {
        public event Action Clicked = () => { };
        
        public GiftCenterButtonComponent(AbstractNode rootNode)
        {
            rootNode.FindByIdAndVerify<ButtonNode>("gift_center_btn").Clicked +=
                () => Clicked();
        }
    }
}
