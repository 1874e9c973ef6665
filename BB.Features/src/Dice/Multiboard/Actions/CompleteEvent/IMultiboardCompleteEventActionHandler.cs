using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CompleteEvent
{
    /// <summary>
    /// Handles the roll's multiboard complete event step.
    /// </summary>
    internal interface IMultiboardCompleteEventActionHandler : IStepActionHandler<CompleteEventStepActionModel, IMultiboardMinigameView>
    {
    }
}
