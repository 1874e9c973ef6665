/*
 * Exposes the connect or exit button found under the given scene node as a plain Clicked event, so
 * listeners never subscribe to the node.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class SocialConnectButtonComponent: ISocialConnectButtonComponent
    {
        public event Action Clicked = () => { };

        public SocialConnectButtonComponent(AbstractNode rootNode)
        {
            rootNode.FindByIdAndVerify<ButtonNode>("connect_exit_btn").Clicked +=
                () => Clicked();
        }
    }
}
