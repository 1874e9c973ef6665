/*
 * Root slot layout view exposing one container each for the background, experience, machine, top
 * UI, collections and chat.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Layout
{
    public interface ISlotLayoutView : ISlotCityView
    {
        ContainerNode BackgroundContainer { get; }
        ContainerNode ExperienceContainer { get; }
        ContainerNode MachineContainer { get; }
        ContainerNode TopUiContainer { get; }
        ContainerNode CollectionsContainer { get; }
        ContainerNode ChatContainer { get; }
    }
}
