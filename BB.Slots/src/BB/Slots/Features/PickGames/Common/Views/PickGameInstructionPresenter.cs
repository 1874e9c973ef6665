/*
 * Loops a pick game's instruction text and can stop it, toggle it or reset it. The loop runs on an
 * ActionActivator ticked by the given frame pulse.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal class PickGameInstructionPresenter
    {
        public const int InstructionDelay = 3000;

        private readonly ActionActivator _actionActivator;
        private readonly ControlNode _instruction;

        public PickGameInstructionPresenter(IFramePulse pulse, ControlNode instruction)
        {
            _actionActivator = new ActionActivator(pulse);
            _instruction = instruction;
        }

        public void ShowInstruction(bool useDelay)
        {
            // InstructionDelay is passed as the default duration for the show_delay lookup.
            int delay = (int)_instruction.FindActionDuration("show_delay", InstructionDelay);
            // In both modes show_text repeats with one delay between showings; useDelay only moves
            // the wait before the first showing. With a delay of 3000, true gives wait 3000, show,
            // repeat, and false gives show, wait 3000, repeat.
            _actionActivator.Action = new Repeat(new Sequence(
                new EmptyIntervalAction(useDelay ? delay : 0),
                _instruction.Actions["show_text"],
                new EmptyIntervalAction(useDelay ? 0 : delay)));
            _actionActivator.Start();
        }

        public void HideInstruction()
        {
            // Stop the loop first, then end the running show_text action and snap to "default" so
            // the text is not left mid-animation.
            _actionActivator.Stop();
            _instruction.Actions["show_text"].End();
            _instruction.ToState("default");
        }

        public Task ToggleInstructionAsync(bool isVisible)
        {
            return _instruction.ToStateAsync(isVisible ? "show_text" : "default");
        }
    }
}
