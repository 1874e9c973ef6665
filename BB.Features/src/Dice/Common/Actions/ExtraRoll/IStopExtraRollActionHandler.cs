using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.ExtraRoll
{
    /// <summary>
    /// Handles the roll's stop extra roll step.
    /// </summary>
    internal interface IStopExtraRollActionHandler : IStepActionHandler<StepActionModel, IMinigameView>
    {
    }
}
