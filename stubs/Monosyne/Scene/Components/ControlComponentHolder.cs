// Stand-in for the Monosyne game engine: what a node with a state machine offers to the code that drives it.
using System.Collections.Generic;
using Monosyne.Actions;
using Monosyne.Fsm;
using Monosyne.Scene.V3;

namespace Monosyne.Scene.Components
{
    public interface IControlComponentHolder : IBaseComponentHolder
    {
        IFramePulse FramePulse { get; }

        StateMachine StateMachine { get; }

        IDictionary<string, AbstractAction> ActionsCollection { get; }

        ControlNode CurrentControl { get; }
    }
}
