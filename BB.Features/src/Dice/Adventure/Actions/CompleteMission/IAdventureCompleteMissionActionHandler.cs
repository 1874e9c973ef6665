using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.CompleteMission
{
    /// <summary>
    /// Handles the roll's adventure complete mission step.
    /// </summary>
    internal interface IAdventureCompleteMissionActionHandler : IStepActionHandler<StepActionModel, IAdventureMinigameView>
    {
    }
}
