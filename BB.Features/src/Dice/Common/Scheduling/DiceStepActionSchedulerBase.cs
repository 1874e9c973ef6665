/*
 * Base for schedulers that each own one Flow and feed it the step actions they accept.
 * TryScheduleStepAction asks the subclass's IsSuitableAction and, on a match, adds a step that
 * hands the action and the controller to the step processor. RunAsync then runs whatever was
 * added. Reset must be called before any other member is used, because Flow is null until then.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Core.Utils;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Controllers;

namespace BB.Features.Dice.Common.Scheduling
{
    internal abstract class DiceStepActionSchedulerBase : IDiceStepActionScheduler
    {
        private readonly IDiceStepsActionProcessor _stepsActionProcessor;
        private readonly DiceMinigameControllerBase _controller;
        private readonly string _flowName;
        
        protected DiceStepActionSchedulerBase(DiceMinigameControllerBase controller, IDiceStepsActionProcessor stepsActionProcessor, string flowName)
        {
            _controller = controller;
            _stepsActionProcessor = stepsActionProcessor;
            _flowName = flowName;
        }
        
        protected IMinigameView View => _controller.View;
        
        /// <summary>
        /// Replaced on each Reset, so steps added before a reset are dropped along with the old
        /// flow.
        /// </summary>
        protected Flow Flow { get; private set; }
        
        /// <summary>
        /// Read live from the controller; Reset passes its current value into the new flow.
        /// </summary>
        protected CancellationToken Token => _controller.StopToken;

        public abstract void OnPreActionsStarted(int tileIndex, TaskCompletionSource<Unit> stepStartTcs);

        public abstract void OnPostActionsStarted(int tileIndex);
        
        protected abstract bool IsSuitableAction(StepActionModel action);

        public bool TryScheduleStepAction(StepActionModel action)
        {
            bool resolved = IsSuitableAction(action);
            if (resolved)
            {
                // The lambda defers processing until the flow reaches this step.
                Flow.WithTask(
                    () => _stepsActionProcessor.ProcessAsync(_controller, action),
                    $"Process {action.Type} action");
            }

            return resolved;
        }

        public Task RunAsync()
        {
            return Flow.Run();
        }

        public void Reset()
        {
            Flow = new Flow(Token, _flowName);
        }
    }
}
