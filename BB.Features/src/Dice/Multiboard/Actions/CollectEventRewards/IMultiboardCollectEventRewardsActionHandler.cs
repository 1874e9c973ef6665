using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CollectEventRewards
{
    /// <summary>
    /// Handles the roll's multiboard collect event rewards step.
    /// </summary>
    internal interface IMultiboardCollectEventRewardsActionHandler : IStepActionHandler<CollectEventRewardsStepActionModel, IMultiboardMinigameView>
    {
    }
}
