using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.CollectMissionRewards
{
    /// <summary>
    /// Handles the roll's collect mission rewards step.
    /// </summary>
    internal interface ICollectMissionRewardsActionHandler : IStepActionHandler<CollectMissionRewardsStepActionModel, IMinigameView>
    {
    }
}
