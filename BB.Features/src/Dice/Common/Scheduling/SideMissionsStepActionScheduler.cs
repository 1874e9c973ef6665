/*
 * Takes only side-mission step actions, CompleteSideMission and UpdateSideMissionProgress, and
 * runs them on its own flow named Side missions.
 */
using System.Threading.Tasks;
using Monosyne;
using Core.Utils;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Controllers;
using BB.Utils;

namespace BB.Features.Dice.Common.Scheduling
{
    internal class SideMissionsStepActionScheduler : DiceStepActionSchedulerBase
    {
        public SideMissionsStepActionScheduler(
            DiceMinigameControllerBase controller,
            IDiceStepsActionProcessor stepsActionProcessor)
            : base(controller, stepsActionProcessor, "Side missions")
        {
        }
        
        public override void OnPreActionsStarted(int tileIndex, TaskCompletionSource<Unit> stepStartTcs)
        {
            // Holds this flow at the step boundary until another scheduler completes the shared
            // source, so side-mission actions added after it run only once that step has started.
            Flow.WithTask(() => stepStartTcs.Task, $"Wait for step {tileIndex} start");
        }
        
        /// <summary>
        /// Side missions do not move the meeple, so nothing is added after the actions.
        /// </summary>
        public override void OnPostActionsStarted(int tileIndex)
        {
        }

        protected override bool IsSuitableAction(StepActionModel action)
        {
            return action.Type.In(StepActionType.CompleteSideMission, StepActionType.UpdateSideMissionProgress);
        }
    }
}
