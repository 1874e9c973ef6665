using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.ChangeBoard
{
    /// <summary>
    /// Handles the roll's multiboard change board step step.
    /// </summary>
    internal interface IMultiboardChangeBoardStepActionHandler : IStepActionHandler<ChangeBoardStepActionModel<MultiboardConfigurationModel>, IMultiboardMinigameView>
    {
    }
}
