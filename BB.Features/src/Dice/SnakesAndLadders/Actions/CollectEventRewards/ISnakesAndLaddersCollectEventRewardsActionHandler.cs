using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CollectEventRewards
{
    /// <summary>
    /// Handles the roll's snakes and ladders collect event rewards step.
    /// </summary>
    internal interface ISnakesAndLaddersCollectEventRewardsActionHandler : IStepActionHandler<CollectEventRewardsStepActionModel, ISnakesAndLaddersMinigameView>
    {
    }
}
