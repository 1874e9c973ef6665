/*
 * Exposes the slots button found under the given scene node as a plain Clicked event, so listeners
 * never subscribe to the scene node directly.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class SlotsArenaButtonComponent: ISlotsArenaButtonComponent
    {
        public event Action Clicked = () => { };
        
        public SlotsArenaButtonComponent(AbstractNode rootNode)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("slots_btn").Clicked +=
                () => Clicked();
        }
    }
}
