/*
 * Creates the top slot UI from a parent ControllerBase and the ContainerNode that holds the UI.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top
{
    internal interface ITopUiFactory
    {
        ISlotTopUi CreateTopUi(ControllerBase parent, ContainerNode uiContainer);
    }
}
