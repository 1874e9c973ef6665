/*
 * Accepts every step action and runs it on a flow named Minigame, alongside the step-start signal
 * and the meeple move. Its hooks match those of DefaultStepActionScheduler, but it does not derive
 * from the shared base. It differs in one respect: reward-collection actions are started without
 * being waited for. Reset must run before any other call, because Flow is null until then.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Core.Utils;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Controllers;
using BB.Utils;

namespace BB.Features.Dice.Common.Scheduling
{
    internal class SnakesAndLaddersCompleteStepActionScheduler : IDiceStepActionScheduler
    {
        private readonly IDiceStepsActionProcessor _stepsActionProcessor;
        private readonly IMeepleMovementStrategy _meepleMovementStrategy;
        private readonly DiceMinigameControllerBase _controller;
        
        public SnakesAndLaddersCompleteStepActionScheduler(
            DiceMinigameControllerBase controller,
            IMeepleMovementStrategy meepleMovementStrategy,
            IDiceStepsActionProcessor stepsActionProcessor)
        {
            _controller = controller;
            _meepleMovementStrategy = meepleMovementStrategy;
            _stepsActionProcessor = stepsActionProcessor;
        }
        
        protected IMinigameView View => _controller.View;
        
        protected Flow Flow { get; private set; }
        
        protected CancellationToken Token => _controller.StopToken;

        public void OnPreActionsStarted(int tileIndex, TaskCompletionSource<Unit> stepStartTcs)
        {
            Flow.WithVoid(() => stepStartTcs.SetResult(Unit.Nothing), $"Start {tileIndex} step");
        }

        public void OnPostActionsStarted(int tileIndex)
        {
            Flow.WithTask(
                () => _meepleMovementStrategy.MoveAsync(View.Board, View.Meeple, tileIndex, Token),
                $"Move meeple");
        }

        public bool TryScheduleStepAction(StepActionModel action)
        {
            // For CollectMissionRewards and CollectEventRewards, the processing task is passed to
            // AvoidUnobserved inside a void step instead of being returned, so the flow does not
            // wait for the rewards to finish.
            if (action.Type.In(StepActionType.CollectMissionRewards, StepActionType.CollectEventRewards))
            {
                Flow.WithVoid(
                    () => _stepsActionProcessor.ProcessAsync(_controller, action).AvoidUnobserved(),
                    $"Process {action.Type} action");
            }
            else
            {
                // Every other action's task is returned to the flow as a task step.
                Flow.WithTask(
                    () => _stepsActionProcessor.ProcessAsync(_controller, action),
                    $"Process {action.Type} action");
            }
            
            // Accepts every action, so in a composite no scheduler after this one receives any.
            return true;
        }

        public Task RunAsync()
        {
            return Flow.Run();
        }

        public void Reset()
        {
            Flow = new Flow(Token, "Minigame");
        }
    }
}
