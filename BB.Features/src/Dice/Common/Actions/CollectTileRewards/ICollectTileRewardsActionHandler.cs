using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.CollectTileRewards
{
    /// <summary>
    /// Handles the roll's collect tile rewards step.
    /// </summary>
    internal interface ICollectTileRewardsActionHandler : IStepActionHandler<CollectTileRewardsStepActionModel, IMinigameView>
    {
    }
}
