/*
 * Creates the top UI component that matches the slot's UI type and adds it as a controller under
 * parent, with the given container. Version1 gets TopUiV1Component and Version2 gets
 * TopUiV2Component.
 */
using BB.Commands;
using BB.Controllers;
using BB.Slots.Common.Components.Loose;
using BB.Slots.Common.Data;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top
{
    using System;

    internal class TopUiFactory : ITopUiFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISlotFeaturesProvider _slotFeatures;

        public TopUiFactory(ICreateControllerCommand createControllerCommand, ISlotFeaturesProvider slotFeatures)
        {
            _createControllerCommand = createControllerCommand;
            _slotFeatures = slotFeatures;
        }

        public ISlotTopUi CreateTopUi(ControllerBase parent, ContainerNode uiContainer)
        {
            switch (_slotFeatures.UiType)
            {
                case SlotUiType.Version1:
                    return _createControllerCommand.CreateAndAddController<TopUiV1Component>(parent, null, null, uiContainer, null);
                case SlotUiType.Version2:
                    return _createControllerCommand.CreateAndAddController<TopUiV2Component>(parent, null, null, uiContainer, null);
            }

            // Reached for any UiType not handled above, so a new UI type needs its own case.
            throw new Exception("Slot ui type is not supported!");
        }
    }
}
