/*
 * Declares a scheduler for dice step actions. Callers report when the pre-action and post-action
 * phases start for a tile index, offer actions, run what was scheduled and reset it.
 */
using System.Threading.Tasks;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using ContentSystem.Scenes;

namespace BB.Features.Dice.Common.Scheduling
{
    internal interface IDiceStepActionScheduler
    {
        /// <summary>
        /// Takes the completion source for the step start together with the tile index.
        /// </summary>
        void OnPreActionsStarted(int tileIndex, TaskCompletionSource<Monosyne.Unit> stepStartTcs);

        void OnPostActionsStarted(int tileIndex);

        /// <summary>
        /// The bool result reports whether the action was scheduled.
        /// </summary>
        bool TryScheduleStepAction(StepActionModel action);

        Task RunAsync();

        void Reset();
    }
}
