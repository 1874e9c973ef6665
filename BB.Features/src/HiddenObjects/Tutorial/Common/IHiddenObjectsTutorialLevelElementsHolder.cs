/*
 * Exposes the slots, timer and hints scene nodes; the level control popup implements it for the
 * tutorial.
 */
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Tutorial.Common
{
    internal interface IHiddenObjectsTutorialLevelElementsHolder
    {
        AbstractNode SlotsNode { get; }

        AbstractNode TimerNode { get; }

        AbstractNode HintsNode { get; }
    }
}
