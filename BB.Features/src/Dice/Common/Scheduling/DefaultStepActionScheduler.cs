/*
 * Accepts every step action and runs it on a flow named Minigame, together with the step-start
 * signal and the meeple move. Its pre-action hook completes the shared step-start
 * TaskCompletionSource that SideMissionsStepActionScheduler waits on. Its post-action hook adds
 * the meeple move to the destination tile.
 */
using System.Threading.Tasks;
using Monosyne;
using Core.Utils;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Controllers;

namespace BB.Features.Dice.Common.Scheduling
{
    internal class DefaultStepActionScheduler : DiceStepActionSchedulerBase
    {
        private readonly IMeepleMovementStrategy _meepleMovementStrategy;
        
        public DefaultStepActionScheduler(
            DiceMinigameControllerBase controller,
            IMeepleMovementStrategy meepleMovementStrategy,
            IDiceStepsActionProcessor stepsActionProcessor)
            : base(controller, stepsActionProcessor, "Minigame")
        {
            _meepleMovementStrategy = meepleMovementStrategy;
        }
        
        public override void OnPreActionsStarted(int tileIndex, TaskCompletionSource<Unit> stepStartTcs)
        {
            // SetResult throws if the same source has already been completed.
            Flow.WithVoid(() => stepStartTcs.SetResult(Unit.Nothing), $"Start {tileIndex} step");
        }

        public override void OnPostActionsStarted(int tileIndex)
        {
            // The move uses the controller's StopToken, so stopping the controller cancels the
            // animation.
            Flow.WithTask(
                () => _meepleMovementStrategy.MoveAsync(View.Board, View.Meeple, tileIndex, Token),
                $"Move meeple");
        }

        /// <summary>
        /// Because this accepts everything, any scheduler placed after it in a composite receives
        /// no actions.
        /// </summary>
        protected override bool IsSuitableAction(StepActionModel action)
        {
            return true;
        }
    }
}
