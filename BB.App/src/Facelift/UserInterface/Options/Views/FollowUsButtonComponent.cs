/*
 * Exposes the follow us button found under the given scene node as a plain Clicked event, so
 * listeners never subscribe to the scene node directly.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class FollowUsButtonComponent: IFollowUsButtonComponent
    {
        public event Action Clicked = () => { };

        public FollowUsButtonComponent(AbstractNode rootNode)
        {
            rootNode.FindByIdAndVerify<ButtonNode>("follow_us_btn").Clicked +=
                () => Clicked();
        }
    }
}
