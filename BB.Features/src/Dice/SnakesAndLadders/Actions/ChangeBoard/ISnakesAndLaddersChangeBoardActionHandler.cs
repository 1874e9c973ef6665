using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.SnakesAndLadders.Views;

namespace BB.Features.Dice.SnakesAndLadders.Actions.ChangeBoard
{
    /// <summary>
    /// Handles the roll's snakes and ladders change board step.
    /// </summary>
    internal interface ISnakesAndLaddersChangeBoardActionHandler : IStepActionHandler<ChangeBoardStepActionModel<SnakesAndLaddersConfigurationModel>, ISnakesAndLaddersMinigameView>
    {
    }
}
