using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.UpdateRolls
{
    /// <summary>
    /// Handles the roll's update rolls step step.
    /// </summary>
    internal interface IUpdateRollsStepActionHandler : IStepActionHandler<UpdateRollsStepActionModel, IMinigameView>
    {
    }
}
