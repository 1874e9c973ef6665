using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.Movement
{
    /// <summary>
    /// Handles the roll's movement step.
    /// </summary>
    internal interface IMovementActionHandler : IStepActionHandler<StepActionModel, IMinigameView>
    {
    }
}
