using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CompleteMission
{
    /// <summary>
    /// Handles the roll's snakes and ladders complete mission step.
    /// </summary>
    internal interface ISnakesAndLaddersCompleteMissionActionHandler : IStepActionHandler<StepActionModel, ISnakesAndLaddersMinigameView>
    {
    }
}
