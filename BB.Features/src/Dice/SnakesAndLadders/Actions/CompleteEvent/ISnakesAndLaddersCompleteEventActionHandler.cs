using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.CompleteEvent
{
    /// <summary>
    /// Handles the roll's snakes and ladders complete event step.
    /// </summary>
    internal interface ISnakesAndLaddersCompleteEventActionHandler : IStepActionHandler<CompleteEventStepActionModel, ISnakesAndLaddersMinigameView>
    {
    }
}
