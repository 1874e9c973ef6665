/*
 * Creates the bottom bar component that matches the slot's configured UI version. The component is
 * created as a child controller of the given parent and placed on the supplied container node.
 * Only Version1 and Version2 are handled; any other value throws.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Slots.Common.Components.Loose;
using BB.Slots.Common.Data;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom
{
    internal class BottomUiFactory : IBottomUiFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISlotFeaturesProvider _slotFeatures;

        public BottomUiFactory(ICreateControllerCommand createControllerCommand, ISlotFeaturesProvider slotFeatures)
        {
            _createControllerCommand = createControllerCommand;
            _slotFeatures = slotFeatures;
        }

        /// <summary>
        /// Reads UiType on every call and returns the created component as ISlotBottomUi.
        /// </summary>
        public ISlotBottomUi CreateBottomUi(ControllerBase parent, ContainerNode uiContainer)
        {
            switch (_slotFeatures.UiType)
            {
                case SlotUiType.Version1:
                    return _createControllerCommand.CreateAndAddController<BottomUiV1Component>(parent,
                        canvas: uiContainer);
                case SlotUiType.Version2:
                    return _createControllerCommand.CreateAndAddController<BottomUiV2Component>(parent,
                        canvas: uiContainer);
                // Any UiType other than Version1 or Version2 ends here with a plain Exception, so
                // a new version needs its own case.
                default:
                    throw new Exception("Slot ui type is not supported!");
            }
        }
    }
}
