using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.CollectEventRewards
{
    /// <summary>
    /// Handles the roll's adventure collect event rewards step.
    /// </summary>
    internal interface IAdventureCollectEventRewardsActionHandler : IStepActionHandler<CollectEventRewardsStepActionModel, IAdventureMinigameView>
    {
    }
}
