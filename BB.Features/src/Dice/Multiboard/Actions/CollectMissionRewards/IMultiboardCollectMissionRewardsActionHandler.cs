using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CollectMissionRewards
{
    /// <summary>
    /// Handles the roll's multiboard collect mission rewards step.
    /// </summary>
    internal interface IMultiboardCollectMissionRewardsActionHandler : IStepActionHandler<CollectMissionRewardsStepActionModel, IMultiboardMinigameView>
    {
    }
}
