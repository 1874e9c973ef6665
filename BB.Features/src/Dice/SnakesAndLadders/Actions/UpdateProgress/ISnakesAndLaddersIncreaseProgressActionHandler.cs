using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.UpdateProgress
{
    /// <summary>
    /// Handles the roll's snakes and ladders increase progress step.
    /// </summary>
    internal interface ISnakesAndLaddersIncreaseProgressActionHandler : IStepActionHandler<IncreaseProgressStepActionModel<SnakesAndLaddersProgressModel>, ISnakesAndLaddersMinigameView>
    {
    }
}
