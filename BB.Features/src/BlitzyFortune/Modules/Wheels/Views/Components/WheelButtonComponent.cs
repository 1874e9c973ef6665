/*
 * Wraps one control node and moves it between the wheel button's visual states. Active, inactive
 * and hidden are set at once. Show and hide come back as actions to compose, while the click and
 * spin-start animations are awaited as tasks.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Components
{
    internal class WheelButtonComponent : IWheelButtonComponent
    {
        private readonly ControlNode _buttonStates;

        public WheelButtonComponent(ControlNode rootNode)
        {
            // The node is used directly as the state holder; no child lookup is done.
            _buttonStates = rootNode;
        }

        public void MakeActive()
        {
            _buttonStates.ToState("active");
        }

        public void MakeInactive()
        {
            _buttonStates.ToState("inactive");
        }

        public void MakeHidden()
        {
            _buttonStates.ToState("hidden");
        }

        public AbstractAction GetHideAnimation()
        {
            return _buttonStates.GetActionToChangeStateAndWait("hide");
        }

        public AbstractAction GetShowAnimation()
        {
            return _buttonStates.GetActionToChangeStateAndWait("show");
        }

        public Task PlayClickAnimationAsync()
        {
            return _buttonStates.ToStateAsync("spin_click");
        }

        public Task PlayStartSpinAnimationAsync()
        {
            return _buttonStates.ToStateAsync("spin_start");
        }
    }
}
