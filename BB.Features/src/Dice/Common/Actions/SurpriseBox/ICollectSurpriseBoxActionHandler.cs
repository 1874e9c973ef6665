using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.SurpriseBox
{
    /// <summary>
    /// Handles the roll's collect surprise box step.
    /// </summary>
    internal interface ICollectSurpriseBoxActionHandler : IStepActionHandler<CollectTileRewardsStepActionModel, IMinigameView>
    {
    }
}
