using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.DoubleDice
{
    /// <summary>
    /// Handles the roll's collect double dice step.
    /// </summary>
    internal interface ICollectDoubleDiceActionHandler : IStepActionHandler<CollectTileRewardsStepActionModel, IMinigameView>
    {
    }
}
