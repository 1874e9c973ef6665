using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CompleteLap
{
    /// <summary>
    /// Handles the roll's multiboard complete lap step.
    /// </summary>
    internal interface IMultiboardCompleteLapActionHandler : IStepActionHandler<CompleteLapStepActionModel, IMultiboardMinigameView>
    {
    }
}
