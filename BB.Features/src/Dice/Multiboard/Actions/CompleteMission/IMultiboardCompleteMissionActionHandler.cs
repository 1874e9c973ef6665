using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CompleteMission
{
    /// <summary>
    /// Handles the roll's multiboard complete mission step.
    /// </summary>
    internal interface IMultiboardCompleteMissionActionHandler : IStepActionHandler<StepActionModel, IMultiboardMinigameView>
    {
    }
}
