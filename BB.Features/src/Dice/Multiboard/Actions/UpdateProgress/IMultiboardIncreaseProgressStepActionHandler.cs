using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.UpdateProgress
{
    /// <summary>
    /// Handles the roll's multiboard increase progress step step.
    /// </summary>
    internal interface IMultiboardIncreaseProgressStepActionHandler : IStepActionHandler<IncreaseProgressStepActionModel<MultiboardProgressModel>, IMultiboardMinigameView>
    {
    }
}
