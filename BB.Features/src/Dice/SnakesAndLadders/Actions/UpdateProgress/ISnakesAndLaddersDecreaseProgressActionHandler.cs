using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.UpdateProgress
{
    /// <summary>
    /// Handles the roll's snakes and ladders decrease progress step.
    /// </summary>
    internal interface ISnakesAndLaddersDecreaseProgressActionHandler : IStepActionHandler<DecreaseProgressStepActionModel<SnakesAndLaddersProgressModel>, ISnakesAndLaddersMinigameView>
    {
    }
}
