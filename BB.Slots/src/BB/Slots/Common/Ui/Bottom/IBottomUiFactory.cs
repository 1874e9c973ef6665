/*
 * Creates the bottom slot UI from a parent ControllerBase and the ContainerNode that holds the UI.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom
{
    internal interface IBottomUiFactory
    {
        ISlotBottomUi CreateBottomUi(ControllerBase parent, ContainerNode uiContainer);
    }
}
