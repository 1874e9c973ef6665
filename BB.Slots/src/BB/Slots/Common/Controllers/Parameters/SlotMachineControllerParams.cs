/*
 * Holds the container node that SlotMachineController mounts its tutorial canvas into on start.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Controllers.Parameters
{
    internal class SlotMachineControllerParams
    {
        public ContainerNode TutorialPlaceholder;
    }
}
